// The wallpaper screen's popup: its phase tells what a tap on its buttons answers, and OnClick,
// when set, takes the tapped button instead of AlertButtonClicked.
public class ConfirmPopup : Popup
{
    public enum ConfirmPhase { MENU, SAVE, CONFIRM }

    public ConfirmPhase Phase;

    public System.Action<IUIObject> OnClick;

    protected override void Clicked(BeanUIButtonHandler button)
    {
        if (OnClick != null)
            OnClick(button);
        else
            base.Clicked(button);
    }
}
