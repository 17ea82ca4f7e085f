/*
 * Groups a reflected MemberInfo with its Type and an IsField flag that marks fields.
 */
using System;
using System.Reflection;

internal struct PropertyMetadata
{
    public MemberInfo Info;
    public bool IsField;
    public Type Type;
}
