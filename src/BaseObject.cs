/*
 * Root of the object types; holds only the ObjType category subclasses set.
 */
using UnityEngine;

public class BaseObject
{
    public ObjectEnum ObjType;
}
