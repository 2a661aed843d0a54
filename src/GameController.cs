/*
 * Holds a column and line grid position pair and the game mode enum.
 */
using UnityEngine;
using LitJson;

public struct DiamondMergeData
{
    public int ColumnIndex;
    public int LineIndex;
}
public enum GameType
{
    None,
    Normal,
    Challenge
}
