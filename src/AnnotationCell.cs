/*
 * Base behaviour for one row in an annotation list. It reads an annotation's music-sheet tags into
 * a string map and turns those strings into a frets count, a playstyle and a guitar type. It shows
 * or hides the matching icons and tests the stored values against a SongListFilterInfo. A subclass
 * fills the fields by calling the Calculate methods. MatchesFilters reads fretsCount, playstyle,
 * guitarType and difficulty as they stand, so its answer only reflects an annotation after that
 * has happened.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnnotationCell : MonoBehaviour
{
    /// <summary>
    /// Icons set in the Inspector. An unassigned one counts as no sprite, so the matching image is
    /// hidden.
    /// </summary>
    public Sprite acousticGuitarSprite;
    public Sprite electricGuitarSprite;
    public Sprite fingerstyleSprite;
    public Sprite plectrumSprite;

    /// <summary>
    /// Filled by the subclass. The fields below hold values derived from it and are read by
    /// MatchesFilters.
    /// </summary>
    public Privaria.Gateway.V1.Annotation annotation;
    public int fretsCount;
    public SongListFilterInfo.GuitarPlaystyle playstyle;
    public SongListFilterInfo.GuitarType guitarType;
    public int difficulty;

    public Dictionary<string, string> CreateTagsMap(Privaria.Annotation.V1.MusicSheet musicSheet)
    {
        // Every call adds all three keys, so lookups with these exact joined keys, such as
        // "instrument/guitar/frets", never miss.
        var map = new Dictionary<string, string>();
        map[AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Frets] = musicSheet.Frets.ToString();
        map[AnnotationTag.Instrument] = musicSheet.Instrument;
        map[AnnotationTag.Instrument + "/" + AnnotationTag.Guitar + "/" + AnnotationTag.Playstyle] = musicSheet.Playstyle;
        return map;
    }

    public void CalculateFretsCount(string countString)
    {
        var count = 0;
        if (countString != null)
        {
            // TryParse writes 0 on failure, so "12" gives 12 while "twelve" or a null string leave
            // 0. A count of 0 then passes every non-negative max-frets filter.
            int.TryParse(countString, out count);
        }
        this.fretsCount = count;
    }

    public void CalculatePlaystyle(string playstyleTag)
    {
        // Defaults to Finger, so a missing or unknown tag is filtered as fingerstyle even though
        // SetPlaystyleImage hides its icon.
        playstyle = SongListFilterInfo.GuitarPlaystyle.Finger;
        if (playstyleTag != null)
        {
            if (playstyleTag == PlaystyleTypeKey.Finger)
            {
                playstyle = SongListFilterInfo.GuitarPlaystyle.Finger;
            }
            else if (playstyleTag == PlaystyleTypeKey.Plectrum)
            {
                playstyle = SongListFilterInfo.GuitarPlaystyle.Plectrum;
            }
        }
    }

    public void CalculateGuitarType(string instrumentTag)
    {
        // Acoustic is the fallback for a null or unknown instrument tag, so such sheets pass the
        // Acoustic filter.
        guitarType = SongListFilterInfo.GuitarType.Acoustic;
        if (instrumentTag != null)
        {
            if (instrumentTag == GuitarTypeKey.Acoustic)
            {
                guitarType = SongListFilterInfo.GuitarType.Acoustic;
            }
            else if (instrumentTag == GuitarTypeKey.Electric)
            {
                guitarType = SongListFilterInfo.GuitarType.Electric;
            }
        }
    }

    public void SetInstrumentImage(string instrumentTag, Image instrumentImage)
    {
        if (instrumentTag != null)
        {
            // Unity's bool test on the sprite is false both for an unknown tag and for an
            // unassigned sprite field, and both cases hide the image.
            var sprite = GuitarSpriteForTag(instrumentTag);
            if (sprite)
            {
                instrumentImage.gameObject.SetActive(true);
                instrumentImage.sprite = sprite;
            }
            else
            {
                instrumentImage.gameObject.SetActive(false);
            }
        }
        else
        {
            instrumentImage.gameObject.SetActive(false);
        }
    }

    public void SetPlaystyleImage(string playstyleTag, Image styleImage)
    {
        if (playstyleTag != null)
        {
            var sprite = PlaystyleSpriteForTag(playstyleTag);
            if (sprite)
            {
                styleImage.gameObject.SetActive(true);
                styleImage.sprite = sprite;
            }
            else
            {
                styleImage.gameObject.SetActive(false);
            }
        }
        else
        {
            styleImage.gameObject.SetActive(false);
        }
    }

    Sprite GuitarSpriteForTag(string key)
    {
        if (key == GuitarTypeKey.Acoustic)
        {
            return acousticGuitarSprite;
        }
        else if (key == GuitarTypeKey.Electric)
        {
            return electricGuitarSprite;
        }
        return null;
    }

    Sprite PlaystyleSpriteForTag(string key)
    {
        if (key == PlaystyleTypeKey.Finger)
        {
            return fingerstyleSprite;
        }
        else if (key == PlaystyleTypeKey.Plectrum)
        {
            return plectrumSprite;
        }
        return null;
    }

    public bool MatchesFilters(SongListFilterInfo info)
    {
        // All four tests must pass. For example, a plectrum electric sheet with 20 frets and
        // difficulty 3 passes playstyle Both, type Electric, maxFrets 22 and difficulty 2 to 4,
        // but fails once maxFrets is 19.
        return MatchesPlaystyle(info.playstyle) && MatchesGuitarType(info.guitarType) && MatchesMaxFrets(info.maxFrets) && MatchesDifficulty(info.difficulty);
    }

    bool MatchesPlaystyle(SongListFilterInfo.GuitarPlaystyle style)
    {
        // Both acts as a wildcard; otherwise the stored playstyle must equal the filter's exactly.
        if (style == SongListFilterInfo.GuitarPlaystyle.Both) return true;
        return playstyle == style;
    }

    bool MatchesGuitarType(SongListFilterInfo.GuitarType type)
    {
        if (type == SongListFilterInfo.GuitarType.Both) return true;
        return guitarType == type;
    }

    bool MatchesMaxFrets(int maxFrets)
    {
        // Inclusive bound: 22 frets passes a maximum of 22.
        return fretsCount <= maxFrets;
    }

    bool MatchesDifficulty(SongListFilterInfo.Difficulty diff)
    {
        // Both ends of the range are inclusive, so difficulty 4 passes min 2, max 4.
        return difficulty >= diff.min && difficulty <= diff.max;
    }
}
