/*
 * Shared static scene value, initially the menu, readable and writable anywhere.
 */
using UnityEngine;

public class TunerInfo
{
    public static PrivariaScene tunerReturnScene = PrivariaScene.Menu;
}
