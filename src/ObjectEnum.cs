/*
 * Object categories None, Data and GoCtrl, with None as zero.
 */
using UnityEngine;

public enum ObjectEnum
{
    None,
    Data,
    GoCtrl,
}
