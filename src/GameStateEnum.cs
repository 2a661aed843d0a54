/*
 * Game lifecycle states, with None as the zero default.
 */
using UnityEngine;

public enum GameStateEnum
{
    None,
    Start,
    Run,
    Over,
    Pause,
}
