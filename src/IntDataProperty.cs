/*
 * Integer-valued DataProperty that keeps the base Factor of 1, so its values show as stored.
 */
using System;

[Serializable]
public class IntDataProperty : DataProperty
{
}
