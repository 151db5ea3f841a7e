/*
 * A field attribute with no members; it only marks the fields it is put on.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class PreselectPan : Attribute
{
}
