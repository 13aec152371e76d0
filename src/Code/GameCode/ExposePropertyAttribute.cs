/*
 * Marker attribute that can only be applied to properties; it carries no data or behavior.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute
{
    public ExposePropertyAttribute () { }
}
