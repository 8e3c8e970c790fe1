/*
 * Event data carrying a tool's name.
 */
using System;

public class PropertyName : EventArgs
{
    public string Name;

    public PropertyName(string name)
    {
        Name = name;
    }
}
