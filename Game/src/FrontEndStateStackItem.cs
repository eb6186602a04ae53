/*
 * Serializable wrapper holding one front-end state enum value.
 */
using System;

[Serializable]
public class FrontEndStateStackItem
{
    /// <summary>
    /// Public field, so it can change after construction.
    /// </summary>
    public FrontEndStateEnum state;

    public FrontEndStateStackItem(FrontEndStateEnum initialState)
    {
        this.state = initialState;
    }
}
