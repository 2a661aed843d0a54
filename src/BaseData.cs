/*
 * Tags plain data objects by setting ObjType to ObjectEnum.Data.
 */
using UnityEngine;

public class BaseData : BaseObject
{
    public BaseData() : base()
    {
        this.ObjType = ObjectEnum.Data;
    }
}
