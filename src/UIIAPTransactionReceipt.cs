// A store transaction's receipt: the product it paid for and the store's own receipt.
public class UIIAPTransactionReceipt
{
    public class Receipt
    {
        public string Store;
    }

    public string ProductIdentifier;
    public Receipt BaseReceipt = new Receipt();
}
