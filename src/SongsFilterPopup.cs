/*
 * Edits the song list filter inside a popup: Show loads a SongListFilterInfo into local flags,
 * button states, the frets slider and the difficulty range, and keeps the completion callback.
 * Each button handler toggles one flag and enforces that at least one guitar type and one
 * playstyle stay selected. The done button builds a new SongListFilterInfo from the flags, hands
 * it to the stored callback and hides the popup, so the object passed to Show is only read here.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;


public class SongsFilterPopup : PrivariaPopup
{
    [SerializeField]
    private FilterButton plectrumButton;
    [SerializeField]
    private FilterButton fingerstyleButton;
    [SerializeField]
    private FilterButton acousticButton;
    [SerializeField]
    private FilterButton electricButton;
    [SerializeField]
    private TextMeshProUGUI fretsText;
    [SerializeField]
    private Slider fretsSlider;
    [SerializeField]
    private RangeSlider difficultySlider;
    [SerializeField]
    private DifficultyIndicator[] difficultyIndicators;

    /// <summary>
    /// Each pair, electric/acoustic and plectrum/finger, maps to one enum value in
    /// CurrentGuitarType and CurrentPlaystyle; the button handlers keep at least one of a pair
    /// true.
    /// </summary>
    private bool showElectric = true;
    private bool showAcoustic = true;
    /// <summary>
    /// Carried through unchanged from Show to the filter built on done; no control in this popup
    /// changes it.
    /// </summary>
    private bool showAnnotations;
    private bool showPlectrumStyle = true;
    private bool showFingerStyle = true;
    private int maxFrets;
    private int minDifficulty;
    private int maxDifficulty;

    private Action<SongListFilterInfo> doneCompletion;


    public void Show(SongListFilterInfo filterInfo, Action<SongListFilterInfo> completion)
    {
        maxFrets = filterInfo.maxFrets;

        // Both flags are cleared before the switch, so an enum value outside the three cases
        // leaves both off, and CurrentGuitarType would then report Electric.
        showElectric = false;
        showAcoustic = false;
        showAnnotations = filterInfo.showAnnotations;
        switch (filterInfo.guitarType)
        {
            case SongListFilterInfo.GuitarType.Acoustic:
                showAcoustic = true;
                break;
            case SongListFilterInfo.GuitarType.Electric:
                showElectric = true;
                break;
            case SongListFilterInfo.GuitarType.Both:
                showAcoustic = true;
                showElectric = true;
                break;
        }
        acousticButton.SetSelected(showAcoustic);
        electricButton.SetSelected(showElectric);

        showFingerStyle = false;
        showPlectrumStyle = false;
        switch (filterInfo.playstyle)
        {
            case SongListFilterInfo.GuitarPlaystyle.Finger:
                showFingerStyle = true;
                break;
            case SongListFilterInfo.GuitarPlaystyle.Plectrum:
                showPlectrumStyle = true;
                break;
            case SongListFilterInfo.GuitarPlaystyle.Both:
                showFingerStyle = true;
                showPlectrumStyle = true;
                break;
        }
        fingerstyleButton.SetSelected(showFingerStyle);
        plectrumButton.SetSelected(showPlectrumStyle);

        fretsSlider.value = (float)maxFrets;

        doneCompletion = completion;
        // Goes through UpdateDifficulty so incoming values outside 1 to 8 are replaced and the
        // indicators and range slider match.
        UpdateDifficulty(filterInfo.difficulty.min, filterInfo.difficulty.max);
        Show();
    }

    public void OnPlectrumButtonPressed ()
    {
        showPlectrumStyle = !showPlectrumStyle;
        plectrumButton.SetSelected(showPlectrumStyle);
        // Turning off the last selected style re-selects the other one; e.g. with plectrum only,
        // pressing plectrum brings fingerstyle on.
        if (!showPlectrumStyle && !showFingerStyle)
        {
            showFingerStyle = true;
            fingerstyleButton.SetSelected(true);
        }
    }
    public void OnFingerstyleButtonPressed ()
    {
        showFingerStyle = !showFingerStyle;
        fingerstyleButton.SetSelected(showFingerStyle);
        if (!showPlectrumStyle && !showFingerStyle)
        {
            showPlectrumStyle = true;
            plectrumButton.SetSelected(true);
        }
    }
    public void OnAcousticButtonPressed ()
    {
        showAcoustic = !showAcoustic;
        acousticButton.SetSelected(showAcoustic);
        // Same rule for guitar type: with acoustic only, pressing acoustic forces electric on.
        if (!showAcoustic && !showElectric)
        {
            showElectric = true;
            electricButton.SetSelected(true);
        }

    }
    public void OnElectricButtonPressed ()
    {
        showElectric = !showElectric;
        electricButton.SetSelected(showElectric);
        if (!showElectric && !showAcoustic)
        {
            showAcoustic = true;
            acousticButton.SetSelected(true);
        }
    }
    public void OnFretsSliderChanged (float value)
    {
        // Slider values are floored, so 21.7 becomes 21 frets.
        int frets = Mathf.FloorToInt(value);
        fretsText.text = frets.ToString();
        maxFrets = frets;
    }

    public void OnDifficultySliderChanged (int min, int max)
    {
        UpdateDifficulty(min, max);
    }

    public void OnDoneButtonPressed ()
    {
        // Without a stored callback, done only hides the popup.
        if (doneCompletion != null)
        {
            doneCompletion(CurrentFilterInfo());
        }
        Hide();
    }

    public void OnDifficultyIndicatorPressed (int difficulty)
    {
        PrivariaLogger.Log("OnDifficultyIndicatorPressed: " + difficulty);

        // Outside the range, a tap extends the nearer bound to it; tapping either bound narrows to
        // that single level; inside the range, taps at 5 or above move the max and lower taps move
        // the min. E.g. with 2 to 6: 7 gives 2 to 7, 1 gives 1 to 6, 6 gives 6 to 6, 5 gives 2 to
        // 5, 3 gives 3 to 6.
        if (difficulty > maxDifficulty)
        {
            UpdateDifficulty(minDifficulty, difficulty);
        } else if (difficulty < minDifficulty)
        {
            UpdateDifficulty(difficulty, maxDifficulty);
        } else if (minDifficulty == difficulty || maxDifficulty == difficulty)
        {
            UpdateDifficulty(difficulty, difficulty);
        } else if (difficulty >= 5)
        {
            if (difficulty > minDifficulty)
            {
                UpdateDifficulty(minDifficulty, difficulty);
            }
        } else
        {
            if (difficulty < maxDifficulty)
            {
                UpdateDifficulty(difficulty, maxDifficulty);
            }
        }
    }

    void UpdateDifficulty (int min, int max)
    {
        // actualMax holds the upper bound 8 and actualMin the lower bound 1, so the valid range is
        // 1 to 8.
        const int actualMax = 8;
        const int actualMin = 1;
        // An out-of-range bound is replaced by the limit on its own side rather than clamped to
        // the nearer one: a min of 0 or 9 both become 1, a max of 0 or 9 both become 8.
        minDifficulty = ValueIsWithinBounds(min, actualMin, actualMax) ? min : actualMin;
        maxDifficulty = ValueIsWithinBounds(max, actualMin, actualMax) ? max : actualMax;

        foreach (var indicator in difficultyIndicators)
        {
            // Indicators are lit from the clamped values stored above, as the slider and the filter
            // use.
            var active = indicator.Difficulty >= minDifficulty && indicator.Difficulty <= maxDifficulty;
            indicator.SetActive(active);
        }
        // The slider is set last from the stored values, so it shows the same range the indicators
        // do.
        difficultySlider.SetValue(minDifficulty, maxDifficulty);
    }

    bool ValueIsWithinBounds (int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    SongListFilterInfo CurrentFilterInfo ()
    {
        var filterInfo = new SongListFilterInfo(maxFrets, CurrentGuitarType(), CurrentPlaystyle(), new SongListFilterInfo.Difficulty { min = minDifficulty, max = maxDifficulty });
        filterInfo.showAnnotations = showAnnotations;
        return filterInfo;
    }

    SongListFilterInfo.GuitarType CurrentGuitarType ()
    {
        // Electric is returned whenever acoustic is off, even if electric is off too.
        if (showAcoustic && showElectric)
        {
            return SongListFilterInfo.GuitarType.Both;
        }
        if (!showAcoustic)
        {
            return SongListFilterInfo.GuitarType.Electric;
        }
        return SongListFilterInfo.GuitarType.Acoustic;
    }

    SongListFilterInfo.GuitarPlaystyle CurrentPlaystyle ()
    {
        // Same shape: Plectrum is returned whenever fingerstyle is off.
        if (showFingerStyle && showPlectrumStyle)
        {
            return SongListFilterInfo.GuitarPlaystyle.Both;
        }
        if (!showFingerStyle)
        {
            return SongListFilterInfo.GuitarPlaystyle.Plectrum;
        }
        return SongListFilterInfo.GuitarPlaystyle.Finger;
    }
}
