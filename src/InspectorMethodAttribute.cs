using System;

/// <summary>
/// Inspector only: a button that calls the method.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InspectorMethodAttribute : Attribute
{
}
