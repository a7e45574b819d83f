/*
 * Copies the current frame's Input.touches into a new list on every call, so callers can change
 * the list freely.
 */
using System.Collections.Generic;
using UnityEngine;


public static class InputHelper
{
    static TouchCreator lastFakeTouch;
    
    public static List<Touch> GetTouches()
    {
        List<Touch> touches = new List<Touch>();
        touches.AddRange(Input.touches);
        return touches;
    }
    
}
