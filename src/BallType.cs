/*
 * Defines three ball kinds: normal, real golden and fake golden.
 */
using UnityEngine;

public enum BallType
{
    NORMAL,
    REAL_GOLDEN,
    FAKE_GOLDEN
}
