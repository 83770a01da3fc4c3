/*
 * Serializable record of one named attribute's value before and after a change.
 */
using System;

[Serializable]
public struct AttributeModifyRecord
{
    public string AttributeName;
    public float BeforeModifyValue;
    public float AfterModifyValue;
}
