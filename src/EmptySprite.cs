/*
 * Loads one default sprite from Resources on first request and caches it. IsEmptySprite checks
 * whether a sprite equals it.
 */
using UnityEngine;
public static class EmptySprite
{
    private static Sprite instance;
    public static Sprite Get()
    {
        if (instance == null)
        {
            instance = Resources.Load<Sprite>("procedural_ui_image_default_sprite");
        }
        return instance;
    }
    public static bool IsEmptySprite(Sprite s)
    {
        if (EmptySprite.Get() == s)
        {
            return true;
        }
        return false;
    }
}
