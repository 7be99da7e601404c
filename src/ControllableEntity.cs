/*
 * Entity subtype that adds no members of its own; VehicleEntity derives from it.
 */
using UnityEngine;

public class ControllableEntity : Entity
{
}
