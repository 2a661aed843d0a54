/*
 * Declares a state whose constructor sets its state value to Over.
 */
using DG.Tweening;
using UnityEngine;

public class GameStatePause:BaseGameState
{
    public GameStatePause()
    {
        state = GameStateEnum.Over;
    }
}
