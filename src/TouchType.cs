/*
 * Three touch phases, begin, move and end, numbered 0 to 2.
 */
using System.Net.Sockets;
using UnityEngine;
using LitJson;

public enum TouchType
{
    TOUCH_BEGIN,  /* 请求，由应答 */
    TOUCH_MOVE,   /* 通知，无应答 */
    TOUCH_END,    /* 下发，由应答 */
}
