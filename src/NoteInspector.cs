/*
 * Draws a fretboard diagram for a set of notes. LayoutWithNotes converts the notes to
 * InspectorNoteInfo. Layout finds the lowest and highest fretted positions and the strings in use.
 * CalculateNeededFretAreas picks the first fret and the number of fret areas, and LayoutViews
 * builds string, shade, fret, fret-area and note sprites as children of this object. Strings must
 * exist before frets, and frets before notes, because AddNotes reads both arrays for positions.
 * Sizes are derived once from the foreground's scale on the first layout, and later layouts
 * destroy the previous sprites before rebuilding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One note as the diagram uses it: fret 0 is an open string that gets no marker, stringNumber is a
/// row index with 0 at the top, and a finger of 0 or less hides the finger digit.
/// </summary>
public class InspectorNoteInfo
{
    public int fret;
    public int stringNumber;
    public int finger;

    public InspectorNoteInfo(int fret, int stringNumber, int finger)
    {
        this.fret = fret;
        this.stringNumber = stringNumber;
        this.finger = finger;
    }
}

public class NoteInspector : MonoBehaviour
{
    /// <summary>
    /// Fewest fret areas drawn; a short note span is widened to this count instead of getting the
    /// extra trailing area.
    /// </summary>
    [SerializeField] private int minFrets;

    /// <summary>
    /// Percentages from 0 to 100 of the foreground's height (padding, string width, note size) or
    /// width (fret spacing, fret width, head indicator), turned into units once in
    /// CalculateLayoutVariables.
    /// </summary>
    [SerializeField] private float stringOuterPaddingPercentage;
    [SerializeField] private float stringWidthPercentage;
    [SerializeField] private float fretDistancePercentage;
    [SerializeField] private float fretWidthPercentage;
    [SerializeField] private float headIndicatorWidthPercentage;
    [SerializeField] private float noteSizePercentage;
    /// <summary>
    /// Divided by 100 to get alpha, so 30 gives 0.3 for strings that hold no note.
    /// </summary>
    [SerializeField] private int inactiveStringAlphaPercentage = 30;
    [SerializeField] private int fretAlphaPercentage = 50;
    [SerializeField] private int noteAlphaPercentage = 70;

    [SerializeField] private GameObject foreground;
    [SerializeField] private SpriteObject background;
    [SerializeField] private TextMesh fretText; 
    [SerializeField] private TextMesh fretTextShadow;
    [SerializeField] private InspectorNote notePrefab;

    [SerializeField] private Sprite stringShade;
    [SerializeField] private Sprite squareSprite;

    [SerializeField] private float backgroundPadding = 1;

    /// <summary>
    /// Local z layers: fret areas at -2, fret lines at -3, shades at -4, strings at -5 and notes at
    /// -6.
    /// </summary>
    private const float fretZPosition = -2f;
    private const float stringZPosition = -5f;
    private const float noteZPosition = -5f;

    private InspectorNoteInfo[] inspectorNoteInfos;

    private GameObject[] strings;
    private SpriteObject[] stringShades;
    private GameObject[] frets;
    private GameObject[] fretAreas;
    private InspectorNote[] visibleNotes;
    private GameObject headIndicator;
    /// <summary>
    /// Row indices holding at least one note, open strings included; rows not listed are drawn with
    /// the inactive alpha.
    /// </summary>
    private List<int> enabledStrings; 

    /// <summary>
    /// 0 means the diagram begins at the nut; otherwise it equals minFret.
    /// </summary>
    private int startFret;
    /// <summary>
    /// Number of the first drawn fret area, 1 at the nut; it is both the offset from a note's fret
    /// to its index in frets and the first number used for area colors.
    /// </summary>
    private int startFretNumber;
    /// <summary>
    /// Lowest and highest non-zero frets among the notes, reset on every layout.
    /// </summary>
    private int minFret;
    private int maxFret;
    /// <summary>
    /// LayoutWithNotes flips string numbers with 5 and ShowFretText reads rows 2 and 3, both
    /// matching six rows.
    /// </summary>
    private int stringsCount = 6;

    private float foregroundHeight => foreground.transform.localScale.y;
    private float foregroundWidth => foreground.transform.localScale.x;
    public float totalWidth => background.actualWidth;
    public float totalHeight => background.actualHeight;

    /// <summary>
    /// Sizes in the foreground's local units, set by CalculateLayoutVariables except stringPadding,
    /// which AddStrings computes.
    /// </summary>
    private float stringCornerPadding;
    private float stringPadding;
    private float stringWidth;
    private float fretDistance;
    private float fretWidth;
    private float noteSize;
    private float headIndicatorWidth;
    /// <summary>
    /// Added to the fret area count in LayoutViews; at 0 the board is exactly a whole number of
    /// areas wide.
    /// </summary>
    private float fretFadeScale = 0;
    private bool hasLaidOutViewsOnce = false;
    /// <summary>
    /// Offset of the shadow text from the main fret text, taken from their scene positions so
    /// SetFretTextPosition keeps it when the label moves.
    /// </summary>
    private float shadowY;
    private float shadowX;

    private void Awake()
    {
        shadowY = fretTextShadow.transform.localPosition.y - fretText.transform.localPosition.y;
        shadowX = fretTextShadow.transform.localPosition.x - fretText.transform.localPosition.x;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Entry point: replaces any previous note set and rebuilds the whole diagram.
    /// </summary>
    public void LayoutWithNotes(Note[] notes)
    {
        var inspectorNotes = new List<InspectorNoteInfo>();

        foreach(Note n in notes)
        { 
            // Flips the numbering so string 5 lands on row 0, the top row built by AddStrings, and
            // string 0 on row 5.
            inspectorNotes.Add(new InspectorNoteInfo(n.fret, 5 - n.stringNumber, n.finger));
        }

        inspectorNoteInfos = inspectorNotes.ToArray();
        Layout();
    }

    /// <summary>
    /// Before the first layout the arrays are still null, hence the early return; the head
    /// indicator exists only when the last board started at the nut, hence its null check.
    /// </summary>
    private void RemoveVisibleObjectsIfNeeded()
    {
        if (hasLaidOutViewsOnce == false)
        {
            return;
        }

        if(headIndicator !=null)
        { 
            Destroy(headIndicator);
        }

        foreach (var item in strings)
        {
            Destroy(item);
        }

        foreach (var item in stringShades)
        {
            Destroy(item.gameObject);
        }

        foreach (var item in frets)
        {
            Destroy(item);
        }

        foreach (var item in fretAreas)
        {
            Destroy(item);
        }

        foreach (var item in visibleNotes)
        {
            Destroy(item.gameObject);
        }

        foreach (var item in visibleNotes)
        {
            Destroy(item);
        }
    }

    private void Layout()
    {
        startFret = 0;
        // 9999 is a sentinel above any real fret so the first fretted note replaces it; open
        // strings never change minFret or maxFret.
        minFret = 9999;
        maxFret = 0;

        // Sizes are read from the foreground only on the first pass, before SetForegroundWidth
        // changes its width, so every later layout keeps the same spacing.
        if (!hasLaidOutViewsOnce)
        {
            CalculateLayoutVariables();
        }
        else
        {
            RemoveVisibleObjectsIfNeeded();
        }        

        enabledStrings = new List<int>();

        foreach (InspectorNoteInfo inspectorNoteInfo in inspectorNoteInfos)
        {
            if (inspectorNoteInfo.fret > 0 && inspectorNoteInfo.fret > maxFret)
            {
                maxFret = inspectorNoteInfo.fret;
            }

            if (inspectorNoteInfo.fret > 0 && inspectorNoteInfo.fret < minFret)
            {
                minFret = inspectorNoteInfo.fret;
            }

            enabledStrings.Add(inspectorNoteInfo.stringNumber);
        }

        // With no fretted notes minFret is still 9999 and maxFret 0; clamping leaves both at 0, so
        // the board starts at the nut.
        if(minFret > maxFret)
        { 
            minFret = maxFret;
        }

        LayoutViews(CalculateNeededFretAreas());

        hasLaidOutViewsOnce = true;
    }

    /// <summary>
    /// Lowest fret 5, highest 7: the board starts and is numbered at 5, with 7 − 5 = 2 areas plus
    /// one extra, so 3, or minFrets if that is larger. Lowest 2, highest 4: a lowest fret of 1 or 2
    /// keeps the nut, numbering starts at 1, and the count is exactly 4 with no extra, again raised
    /// to minFrets. With only open strings both are 0, so the count is minFrets when that is
    /// positive.
    /// </summary>
    private int CalculateNeededFretAreas()
    {
        bool extraArea = true;

        if (minFret > 2)
        { 
            startFret = minFret;
        }
        else if(minFret > 0)
        {
            extraArea = false;
        }        

        startFretNumber = startFret == 0 ? 1 : minFret;        
        var fretAreas = maxFret - startFret;

        if (fretAreas < minFrets)
        {
            fretAreas = minFrets;
        }
        else if(extraArea)
        {
            fretAreas += 1;
        }

        return fretAreas;
    }

    /// <summary>
    /// Example: a foreground height of 4 and a stringWidthPercentage of 5 give a string width of
    /// 0.2.
    /// </summary>
    private void CalculateLayoutVariables()
    { 
        var percentDivisor = 100f;
        stringCornerPadding = foregroundHeight * (stringOuterPaddingPercentage / percentDivisor);
        stringWidth = foregroundHeight * (stringWidthPercentage / percentDivisor);
        fretDistance = foregroundWidth  * (fretDistancePercentage / percentDivisor);
        fretWidth = foregroundWidth * (fretWidthPercentage / percentDivisor);
        noteSize = foregroundHeight * (noteSizePercentage / percentDivisor);
        headIndicatorWidth = foregroundWidth * (headIndicatorWidthPercentage / percentDivisor);
    }

    private void LayoutViews(int fretAreas)
    {
        // True means the board starts at the nut. The head indicator is then
        // drawn and the fret number is hidden.
        var showHeadIndicator = startFret == 0;

        var adjustedFretAreas = fretAreas + 1f * fretFadeScale;        

        var locationBeginning = showHeadIndicator ? headIndicatorWidth : 0;

        // At the nut with headIndicatorWidth 0.5, fretDistance 1 and 4 areas, the foreground
        // becomes 4.5 wide; it is resized first because AddStrings and AddFrets read the new
        // width.
        SetForegroundWidth(locationBeginning + fretDistance * adjustedFretAreas);

        AddStrings(showHeadIndicator);
        // Rounding up covers a fractional fretFadeScale; AddFrets trims the last partial area to
        // the board.
        AddFrets(showHeadIndicator, Mathf.CeilToInt(adjustedFretAreas));
        AddNotes();

        if(showHeadIndicator)
        { 
            AddHeadIndicator();
            HideFretText();
        }
        else
        { 
            ShowFretText(startFret);
        }
    }

    /// <summary>
    /// A full-height bar flush with the foreground's left edge, filling the gap that strings and
    /// frets leave before the first area.
    /// </summary>
    private void AddHeadIndicator()
    { 
        headIndicator = CreateSquareSprite("HeadIndicator", this.transform);
        headIndicator.transform.localScale = new Vector3(headIndicatorWidth, foreground.transform.localScale.y, 0);
        headIndicator.transform.localPosition = new Vector3(-foregroundWidth  / 2 + headIndicator.transform.localScale.x / 2, 0, -2);
    }

    /// <summary>
    /// Rows are spaced so the top and bottom strings sit stringCornerPadding inside the edges.
    /// Example: height 6, string width 0.2, padding 0.5: free space is 6 − 0.7 − 1 = 4.3, the step
    /// is 4.3 / 5 + 0.1 = 0.96, and rows run from y 2.4 down to −2.4, top row first.
    /// </summary>
    private void AddStrings(bool showHeadIndicator)
    {
        var stringArray = new List<GameObject>();
        var stringShadeArray = new List<SpriteObject>();

        float padding = stringCornerPadding;
        float halfStringWidth = stringWidth / 2;
        float freeSpace = (foregroundHeight - (halfStringWidth * (stringsCount + 1)) - (padding * 2));
        float stringY = foregroundHeight / 2 - halfStringWidth - padding;

        stringPadding = freeSpace / (stringsCount - 1) + halfStringWidth;
        for (int c = 0; c < stringsCount; c++)
        {
            // Strings and shades start after the head indicator when it is shown and run to the
            // right edge.
            stringArray.Add(AddString(showHeadIndicator ? headIndicatorWidth : 0, stringY, stringWidth, c, this.transform));
            stringShadeArray.Add(AddStringShade(showHeadIndicator ? headIndicatorWidth : 0, stringY, stringWidth, c, this.transform));
            stringY -= stringPadding;
        }

        strings = stringArray.ToArray();
        stringShades = stringShadeArray.ToArray();
    }

    /// <summary>
    /// Walks right one fretDistance at a time from the left edge, after the head indicator. An area
    /// that would pass the right edge by more than 0.001 is cut to the remaining width and gets no
    /// fret line, and the walk stops when no width remains, so frets can hold fewer entries than
    /// fretAreas.
    /// </summary>
    private void AddFrets(bool showHeadIndicator, int numberOfFrets)
    {
        var foregroundWidth = this.foregroundWidth;
        var headIndicatorWidth = showHeadIndicator ? this.headIndicatorWidth : 0;
        var fretsPositionsArray = new List<GameObject>();
        var fretAreaPositionsArray = new List<GameObject>();

        float currentXPosition = -foregroundWidth / 2f + headIndicatorWidth;

        var fretNumberStep = startFretNumber;

        for (int i = 1; i <= numberOfFrets; i++)
        {
            var addFret = true;
            var currentFretDistance = fretDistance;

            if (currentXPosition + currentFretDistance > foregroundWidth / 2f + 0.001f)
            {
                currentFretDistance = foregroundWidth / 2f - currentXPosition;
                if (currentFretDistance <= 0)
                {
                    break;
                }
                addFret = false;
            }

            fretAreaPositionsArray.Add(AddFretArea(currentXPosition + currentFretDistance / 2f, currentFretDistance, fretNumberStep, this.transform));

            if(addFret)
            { 
                // The line's right edge sits on the area's right edge.
                fretsPositionsArray.Add(AddFret(currentXPosition + currentFretDistance - fretWidth / 2, fretWidth, this.transform));
            }

            currentXPosition += currentFretDistance;

            // Areas are numbered upward from startFretNumber, such as 5, 6, 7, and the number
            // picks the area's color.
            fretNumberStep++;
        }

        frets = fretsPositionsArray.ToArray();
        fretAreas = fretAreaPositionsArray.ToArray();
    }

    private void AddNotes()
    {
        visibleNotes = null;

        var vNotes = new List<InspectorNote>();

        foreach (InspectorNoteInfo noteInfo in inspectorNoteInfos)
        {
            if (noteInfo.fret != 0)
            {
                // Fret f uses index f − startFretNumber: fret 7 with numbering from 5 takes
                // frets[2], the line closing fret 7's area. Each fretted note must lie within the
                // drawn range.
                var fret = frets[noteInfo.fret - startFretNumber];
                var noteString = strings[noteInfo.stringNumber];

                var newNote = Instantiate(notePrefab);
                newNote.transform.SetParent(this.transform, false);
                newNote.background.transform.localScale = new Vector3(noteSize, noteSize, 0);
                // x is the fret line's right edge less half the note size, y is the string's row,
                // and z is one unit below the strings' z.
                newNote.transform.localPosition = new Vector3(fret.transform.localPosition.x + fret.transform.localScale.x / 2 - noteSize / 2, noteString.transform.localPosition.y, noteZPosition - 1);
                // Alpha from the percentage, such as 70 giving 0.7.
                newNote.background.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, (float)noteAlphaPercentage/100);

                if (noteInfo.finger > 0)
                { 
                    newNote.textMesh.text = noteInfo.finger.ToString();
                }
                else
                { 
                    newNote.textMesh.gameObject.SetActive(false);
                }

                vNotes.Add(newNote);
            }
        }

        visibleNotes = vNotes.ToArray();
    }

    /// <summary>
    /// The label sits 0.06 inside the first area's left edge. Vertically, firstPosition is the top
    /// edge of row 2 and secondPosition the bottom edge of row 3; adding half of that negative gap
    /// lands midway between the two rows' centers.
    /// </summary>
    private void ShowFretText(int fret)
    {
        fretText.gameObject.SetActive(true);
        fretTextShadow.gameObject.SetActive(true);
        fretText.text = fret.ToString();
        fretTextShadow.text = fretText.text;

        var firstString = strings[2];
        var secondString = strings[3];

        var firstPosition = firstString.transform.localPosition.y + firstString.transform.localScale.y / 2;
        var secondPosition = secondString.transform.localPosition.y - secondString.transform.localScale.y / 2;
        var space = secondPosition - firstPosition;

        var fretArea = fretAreas[0];

        SetFretTextPosition(new Vector3(fretArea.transform.localPosition.x - fretArea.transform.localScale.x / 2 + 0.06f, firstPosition + space / 2, fretArea.transform.localPosition.z - 2));
    }

    private void HideFretText()
    {
        fretText.gameObject.SetActive(false);
        fretTextShadow.gameObject.SetActive(false);
    }

    private void SetForegroundWidth(float width)
    {
        var scale = foreground.transform.localScale;
        scale.x = width;
        // Height is kept from the current scale.
        scale.z = -1;
        SetForegroundScale(scale);
    }

    /// <summary>
    /// The background is backgroundPadding larger in both directions: with padding 1, a 4.5 × 4
    /// foreground gets a 5.5 × 5 background. SetScale is the inverse, taking the full outer size.
    /// </summary>
    public void SetForegroundScale(Vector3 scale)
    {
        foreground.transform.localScale = scale;
        background.SetWidth(scale.x + backgroundPadding);
        background.SetHeight(scale.y + backgroundPadding);
    }

    public void SetScale(Vector3 scale)
    {
        SetForegroundScale(new Vector3(scale.x - backgroundPadding, scale.y - backgroundPadding, scale.z));
    }

    private void SetFretTextPosition(Vector3 position)
    {
        fretText.transform.localPosition = position;
        // The shadow keeps the offset recorded in Awake and sits one z unit behind the text.
        fretTextShadow.transform.localPosition = new Vector3(position.x + shadowX, position.y + shadowY, fretText.transform.localPosition.z + 1);        
    }

    private GameObject CreateSquareSprite(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        // Parented without keeping world position, so the local scale and position set afterwards
        // are in this object's space.
        go.transform.SetParent(parent, false);

        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        renderer.sprite = squareSprite;
        renderer.color = Color.white;

        return go;
    }    

    private GameObject AddString(float x, float y, float height, int index, Transform parent)
    {
        var go = CreateSquareSprite("String", parent);
        // Width W − x centered at x/2 puts the left edge at −W/2 + x, just after the head
        // indicator, and the right edge at W/2.
        go.transform.localScale = new Vector3(foregroundWidth - x, height, 0);
        go.transform.localPosition = new Vector3(x / 2, y, stringZPosition);

        if (!enabledStrings.Contains(index))
        {
            go.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, (float)inactiveStringAlphaPercentage/100);
        }

        return go;
    }

    /// <summary>
    /// Same horizontal span as its string, 2.6 times its height, one z unit behind it, using the
    /// stringShade sprite.
    /// </summary>
    private SpriteObject AddStringShade(float x, float y, float height, int index, Transform parent)
    {
        var go = CreateSquareSprite("Shade", parent);        
        go.GetComponent<SpriteRenderer>().sprite = stringShade;
        go.AddComponent<SpriteObject>();

        var shade = go.GetComponent<SpriteObject>();        
        shade.SetWidth(foregroundWidth - x);

        float shadeHeightScale = 2.6f;
        shade.SetHeight(height * shadeHeightScale);
        shade.localPosition = new Vector3(x / 2, y, stringZPosition + 1);

        if (!enabledStrings.Contains(index))
        {
            shade.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, (float)inactiveStringAlphaPercentage/100);
        }

        return shade;
    }

    private GameObject AddFretArea(float x, float width, int fretNumber, Transform parent)
    {
        var go = CreateSquareSprite("FretArea", parent);
        go.transform.localScale = new Vector3(width, foregroundHeight, 0);
        go.transform.localPosition = new Vector3(x, 0, fretZPosition);
        // The area color depends only on the fret number passed in.
        go.GetComponent<SpriteRenderer>().color = PrivariaColorUtility.GetFretColor(fretNumber);        

        return go;
    }

    private GameObject AddFret(float x, float width, Transform parent)
    {
        var go = CreateSquareSprite("Fret", parent);
        go.transform.localScale = new Vector3(width, foregroundHeight, 0);
        go.transform.localPosition = new Vector3(x, 0, fretZPosition - 1);
        go.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, (float)fretAlphaPercentage/100);

        return go;
    }
}
