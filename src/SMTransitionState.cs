/*
 * Enumerates three transition states, In, Out and Hold, which are numbered 0 to 2 by default.
 */
using UnityEngine;
 
public enum SMTransitionState
{
    In,
    Out,
    Hold
}           
