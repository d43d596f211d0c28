/*
 * Draws one note as a row of horizontally stretched sprites with fret and finger text. A note can
 * also carry an optional slide section, tied extensions, a slur, a stroke or finger marker and a
 * pitch line. It then judges and animates the note as it reaches the play line. Setup runs
 * Configure, then SetWidthVal with optional AddTie, AddGlissando and SetSlurWidth calls, then
 * ConfigureView to build the visuals; ResetState rebuilds them once Start has captured the
 * starting transform. Each frame, Update turns the distance to the play line into seconds and
 * compares it with the time margins; OnPlayed or autoPlay marks a hit. A hit makes the note shrink
 * against the play line while the audio controller's closest pitch is checked against the expected
 * pitch. Misses or too many off-pitch frames mark the note failed, red and fading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using Privaria.Annotation.V1;

public class Note : MonoBehaviour
{
	/// <summary>
	/// Copied from the annotation note's Id in Configure.
	/// </summary>
	public string id = "";
	public Privaria.Annotation.V1.Note annotationNote;
	/// <summary>
	/// Set only by AddGlissando; when non-null the note counts as a slide (IsSlide), and SetWidth
	/// and TransformSpritesForLowerWidth switch to their slide layouts.
	/// </summary>
	private Privaria.Annotation.V1.Note annotationGlissandoNote;
	public float scoreValue = 1f;
	public bool preferFingerStyle;
	/// <summary>
	/// Margins are in seconds and are compared with TimeFromPlayLine, which is distance divided by
	/// note speed; WasPlayable accepts the window (-lateTimeMargin, playTimeMargin) and OnPlayed
	/// accepts anything below playTimeMargin.
	/// </summary>
	private float playTimeMargin = 0.1f;
	private float lateTimeMargin = 0.1f;
	/// <summary>
	/// WasHot accepts the window (-hotEndTimeMargin, hotTimeMargin).
	/// </summary>
	private float hotTimeMargin = 0.1f;
	private float hotEndTimeMargin = 0.1f;
	/// <summary>
	/// Update skips all work while an idle note is more than this many seconds ahead, and fails an
	/// unplayed note this many seconds past the line.
	/// </summary>
	private float missTimeMargin = 0.4f;
	public bool isActive = true;

	/// <summary>
	/// Filled by AddTie; each Tie keeps its x offset from the note start so ConfigurePitchLine can
	/// place its pitch shift after the earlier sections.
	/// </summary>
	List<Tie> addedTies = new List<Tie>();
	/// <summary>
	/// Holds "/" or "\\" once AddGlissando has run; a non-empty value makes SetWidth lay texts out
	/// with UpdateTextsWithGlissando.
	/// </summary>
	string glissandoString = "";
	private float spriteZeroScaleX = 1;
	/// <summary>
	/// Widths above this use the full six-piece layout in SetWidth; the four fixed piece widths in
	/// that layout add up to this value.
	/// </summary>
	private float smallWidthLimit = 1.2729164f;
	/// <summary>
	/// A value of -1 means unset; SetWidthVal sets it, otherwise the first SetWidth call adopts the
	/// width it receives.
	/// </summary>
	private float firstWidth = -1;
	/// <summary>
	/// Returns totalWidth, which CalculateTotalWidth recomputes after every TransformSprites call.
	/// </summary>
	public float width
	{
		get
		{
			return totalWidth;
		}
	}

	public float height
	{
		get
		{
			return totalHeight;
		}
	}

	private static string glissandoUpString = "/";
	private static string glissandoDownString = "\\";
	private float limitMultiplier = 1;
	public float showTime = 0;
	public float hideTime = 0;
	public GameObject[] sprites;
	private GameObject[] tailSprites;
	[SerializeField] public GameObject headEnd;
	[SerializeField] private TextMeshPro fretText;
	[SerializeField] private TextMeshPro fingerText;
	[SerializeField] private TextMeshPro glissandoText;
	[SerializeField] public TextMesh lhFingerText;
	[SerializeField] public GameObject strokeDirection;
	[SerializeField] public GameObject afterGlow;
	[SerializeField] public TextMesh slurText;
	[SerializeField] public GameObject slur;
	[SerializeField] public GameObject pitchLine;
	[SerializeField] public GameObject pitchPoint;
	public bool autoPlay;
	public int fret;
	public string text;
	public int stringNumber;
	public float startPos;
	public int finger;
	public int lineNumber;
	public GameObject playLine;
	public GameController gameController;
	private bool seen = false;
	private bool hasPlayed = false;
	private float totalWidth;
	public bool isAnimating = false;
	private bool hasStartedOnce = false;
	private float normalWidth;
	private float lastTailX = 0;
	private float totalHeight;
	private Vector2 startingSize;
	private Vector3 startingScale;
	private Vector3 startingPosition;
	/// <summary>
	/// Values below -10 mean no pitch has been shown yet; AnimatePitchPoint checks for this.
	/// </summary>
	private float currentPitch = -100;
	/// <summary>
	/// Running sum of tie widths; it also serves as the offset for the next tie, so the full note
	/// width is firstWidth + glissandoEndWidth + addedTieWidth.
	/// </summary>
	private float addedTieWidth = 0;
	private float glissandoEndWidth = 0;
	private bool pluckedString = false;

	private Vector3 slurScale;
	private float slurWidth = 0;

	private bool firstStrokeDirectionPosIsSet = false;
	private Vector3 firstStrokeDirectionPos;
	private Vector3 firstStrokeDirectionScale;
	private bool hasPitchLine;
	private bool showPitchPoint;
	/// <summary>
	/// Width of the hot zone in world units; HotTime converts it to seconds.
	/// </summary>
	private float playlineHotZoneWidth = 0.7f;
	private float pitchStartWidth = 0;
	private float pitchLineFirstPos = 0;
	/// <summary>
	/// Zero means the shrinking animation has not started; SetWidthForAnimate stores the first
	/// width it receives here.
	/// </summary>
	private float animateStartWidth = 0;
	/// <summary>
	/// Width of each sprite when the animation started; every frame SetWidthForAnimate shrinks a
	/// copy of these, never the stored values.
	/// </summary>
	private float[] animateWidths;
	private float fadeFactor = 1.0f;
	private int pitchShiftIndex;
	/// <summary>
	/// Consecutive frames on which the heard pitch was out of range; more than 20 fails the note.
	/// </summary>
	private int pitchMissCount = 0;
	private float prevSuccessPitch;
	private bool failed;
	/// <summary>
	/// Progress through the slide from 0 to 1; 0 also means there is no slide or it has not begun.
	/// </summary>
	private float glissandoRatio;
	/// <summary>
	/// Seconds left to the play line when OnPlayed accepted the hit; a negative value means the hit
	/// was late.
	/// </summary>
	private float playTime;
	private bool afterGlowStarted = false;
	private float afterGlowDistance = 0;
	/// <summary>
	/// Distance from the play line at hit time; it is added back into the shrinking width so that
	/// an early hit does not shorten the note.
	/// </summary>
	private float animateStartDistance = 0;
	/// <summary>
	/// Play line x at hit time; Update measures how far the line has moved since then.
	/// </summary>
	private float animateStartPosX;
	private float animateStartTime;

	public bool hasTail
	{
		get
		{
			return sprites.Length > 3;
		}
	}

	public bool hasBeenPlayed
	{
		get
		{
			return hasPlayed;
		}
	}

	private void Awake()
	{
	}

	/// <summary>
	/// When deactivating, parts that StartAnimating moved out from under this note are put back
	/// under it, so they are hidden together with it; the after glow is hidden in either case.
	/// </summary>
	public void SetActive(bool active)
	{
		if (!active)
		{
			if (slur != null)
			{
				slur.transform.SetParent(transform);
			}

			if (pitchLine != null)
			{
				pitchLine.transform.SetParent(transform);
			}

			if (glissandoText != null)
			{
				glissandoText.transform.SetParent(transform);
			}

			afterGlow.transform.SetParent(transform);
		}
		isActive = active;
		gameObject.SetActive(active);
		afterGlow.SetActive(false);
	}

	/// <summary>
	/// Index 2 of sprites is the head body, and SetHeight and SetHeightScaled measure its height.
	/// </summary>
	private GameObject HeadBody
	{
		get
		{
			return sprites[2];
		}
	}

	// Start is called before the first frame update
	void Start()
	{
		// Destroy is deferred to the end of the frame, so the rest of Start still runs.
		if (gameController == null)
		{
			Destroy(gameObject);
		}

		// ResetState restores these snapshots, so they must be taken before any hit moves or
		// scales the note.
		startingSize = new Vector2(totalWidth, totalHeight);
		startingScale = transform.localScale;
		startingPosition = transform.localPosition;
		hasStartedOnce = true;
	}

	/// <summary>
	/// Does nothing until Start has captured the starting transform; otherwise it returns the note
	/// to its pre-hit state and rebuilds the visuals. currentPitch is set to -1000 so
	/// AnimatePitchPoint treats it as unset.
	/// </summary>
	public void ResetState()
	{
		if (hasStartedOnce)
		{
			pitchMissCount = 0;
			glissandoRatio = 0;
			pitchLineFirstPos = 0;
			pitchStartWidth = 0;
			animateStartDistance = 0;
			animateStartWidth = 0;
			currentPitch = -1000;
			failed = false;
			SetActive(true);
			afterGlow.transform.SetParent(transform);
			afterGlow.SetActive(false);
			afterGlowStarted = false;
			isAnimating = false;
			hasPlayed = false;
			seen = false;
			transform.localScale = startingScale;
			transform.localPosition = startingPosition;
			// TransformSprites multiplies the existing scale, so every piece is reset to unit
			// scale before ConfigureView stretches it again; otherwise the stretches would
			// compound.
			foreach (GameObject s in tailSprites)
			{
				s.transform.localScale = new Vector3(1, 1, 1);
			}
			headEnd.transform.localScale = new Vector3(1, 1, 1);
			ConfigureView();
		}
	}

	/// <summary>
	/// A tie starts after the note body, the slide section and the earlier ties. For example, with
	/// firstWidth 2, no slide and ties of 1.5 and 1, the offsets are 2 and 3.5 and addedTieWidth
	/// ends at 2.5. firstWidth is read here, so SetWidthVal must come first.
	/// </summary>
	public void AddTie(float tieWidth, Privaria.Annotation.V1.Note n)
	{
		addedTies.Add(new Tie(firstWidth + glissandoEndWidth + addedTieWidth, tieWidth, n));
		addedTieWidth += tieWidth;
	}

	/// <summary>
	/// Plucked notes keep their fret text, otherwise it is blanked. A higher target fret picks "/";
	/// an equal or lower one picks "\\".
	/// </summary>
	public void AddGlissando(float glissandoEndWidth, Privaria.Annotation.V1.Note n)
	{
		annotationGlissandoNote = n;
		this.glissandoEndWidth = glissandoEndWidth;
		if (!pluckedString)
			text = "";
		if (annotationGlissandoNote.Technical.Fret > annotationNote.Technical.Fret)
		{
			glissandoString = glissandoUpString;
		}
		else
		{
			glissandoString = glissandoDownString;
		}
		// Lays the texts out using the current totalWidth, so glissandoText and the sprite pieces
		// must already exist.
		UpdateTextsWithGlissando(width);
	}

	/// <summary>
	/// Must run before ConfigureView: it fills tailSprites and text, which the layout code depends
	/// on. SetParent with false keeps the note's local position, rotation and scale.
	/// </summary>
	public void Configure(GameController gameController, int fret, int stringNumber, Transform parent, GameObject playLine, float startPos, Privaria.Annotation.V1.Note n, bool pluck)
	{
		id = n.Id;
		pluckedString = pluck;

		slur.SetActive(false);
		annotationNote = n;
		// tailSprites keeps the full set of pieces, because SetWidth later swaps sprites between
		// this set and a four-piece short set.
		tailSprites = new GameObject[sprites.Length];
		for (int i = 0; i < sprites.Length; i++)
			tailSprites[i] = sprites[i];
		text = fret + "";
		this.gameController = gameController;
		this.fret = fret;
		this.stringNumber = stringNumber;
		transform.SetParent(parent, false);
		this.playLine = playLine;
		this.startPos = startPos;
	}

	/// <summary>
	/// Puts alpha back to 1 on the texts and markers that fadeAway lowers.
	/// </summary>
	public void SetStartColors()
	{
		Color col = fretText.color;
		col.a = 1f;
		fretText.color = col;

		if (glissandoText != null)
		{
			col = glissandoText.color;
			col.a = 1f;
			glissandoText.color = col;
		}

		if (slurText != null)
		{
			col = slurText.color;
			col.a = 1f;
			slurText.color = col;
		}

		if (strokeDirection != null)
		{
			SpriteRenderer sr = strokeDirection.GetComponent<SpriteRenderer>();
			col = sr.color;
			col.a = 1f;
			sr.color = col;
		}

		if (pitchPoint != null)
		{
			SpriteRenderer sr = pitchPoint.GetComponent<SpriteRenderer>();
			col = sr.color;
			col.a = 1f;
			sr.color = col;
		}
	}

	/// <summary>
	/// Order matters here. Colours come first, so that ConfigureGlissando can override them with
	/// the slide gradient. SetWidth comes before ConfigurePitchLine, because it fills firstWidth
	/// when that is unset. The last SetWidth lays the texts out again once their strings are
	/// assigned.
	/// </summary>
	public void ConfigureView()
	{
		if (annotationNote != null)
		{
			SetStartColors();
			SetColor(PrivariaColorUtility.GetFretColor(annotationNote.Technical.Fret));
			SetWidth(firstWidth + glissandoEndWidth + addedTieWidth);
			if (strokeDirection != null)
				strokeDirection.SetActive(false);
			ConfigureStrokeDirection();
			ConfigureSlur();
			ConfigurePitchLine();
			ConfigureGlissando();
		}

		fretText.text = text;

		fingerText.text = annotationNote.Technical.LhFinger;
		SetWidth(firstWidth + glissandoEndWidth + addedTieWidth);
	}

	/// <summary>
	/// For a slide, sprites[1] gets a gradient from the start fret colour to the target fret
	/// colour, every piece gets the target colour, and then sprites[0] is set back to the start
	/// colour. Without a slide the text is destroyed and nulled, and later null checks read that as
	/// no slide.
	/// </summary>
	void ConfigureGlissando()
	{
		if (glissandoText != null)
		{
			if (annotationGlissandoNote != null)
			{
				SpriteGradient sg = sprites[1].GetComponent<SpriteGradient>();
				Color fromColor = PrivariaColorUtility.GetFretColor(annotationNote.Technical.Fret);
				Color toColor = PrivariaColorUtility.GetFretColor(annotationGlissandoNote.Technical.Fret);
				sg.SetColor(fromColor, toColor);
				SetColor(toColor);
				SpriteRenderer rend = sprites[0].GetComponent<SpriteRenderer>();
				rend.color = fromColor;
			}
			else
			{
				Destroy(glissandoText.gameObject);
				glissandoText = null;
			}
		}
	}
	/// <summary>
	/// The scale grows in proportion to the wanted width over the current bounds, divided by the x
	/// scale of sprites[0]. Example: bounds 1, w 3, scale.x 1 and sprites[0] scale.x 0.5 give a new
	/// scale.x of 6.
	/// </summary>
	public void SetSlurWidth(float w)
	{
		slurScale = slur.transform.localScale;
		slurWidth = w;
		spriteZeroScaleX = sprites[0].transform.localScale.x;
		float widthRatio = slurWidth / slur.GetComponent<SpriteRenderer>().bounds.size.x;
		slurScale.x = (slurScale.x * widthRatio) / spriteZeroScaleX;
		slur.transform.localScale = slurScale;
	}

	/// <summary>
	/// Reports Unspecified unless a slur is present with a specified type.
	/// </summary>
	public Privaria.Annotation.V1.SlurActionType SlurActionType()
	{
		if (annotationNote.Technical.Slur != null && annotationNote.Technical.Slur.Type != Privaria.Annotation.V1.SlurType.Unspecified)
		{
			return annotationNote.Technical.SlurActionType;
		}
		else
			return Privaria.Annotation.V1.SlurActionType.Unspecified;
	}

	public bool IsSlide()
	{
		return (annotationGlissandoNote != null);
	}

	/// <summary>
	/// showPitchPoint becomes true only when a non-vibrato pitch shift added points in
	/// ConfigurePitchLine.
	/// </summary>
	public bool IsBend()
	{
		return showPitchPoint;
	}

	/// <summary>
	/// The slur's x is zeroed under sprites[0]. It is then shifted left by half slurWidth in the
	/// parent's space and scaled to slurWidth over the sprite's size, before it is put back under
	/// the note. A width of 0 destroys the slur.
	/// </summary>
	void ConfigureSlur()
	{
		if (slur != null)
		{
			if (slurWidth > 0)
			{
				slur.SetActive(true);
				slur.transform.SetParent(sprites[0].transform);
				Vector3 zeropoint = slur.transform.localPosition;
				zeropoint.x = 0;
				slur.transform.localPosition = zeropoint;
				slur.transform.SetParent(transform.parent);
				zeropoint = slur.transform.localPosition;
				zeropoint.x -= slurWidth / 2;
				slur.transform.localPosition = zeropoint;
				Vector3 slurLocalScale = slur.transform.localScale;
				slurLocalScale.x = slurWidth / slur.GetComponent<SpriteRenderer>().size.x;
				slur.transform.localScale = slurLocalScale;
				slur.transform.SetParent(transform);
			}
			else
			{
				Destroy(slur.gameObject);
				slur = null;
			}
		}

		if (slurText != null)
		{
			// Only Hammer and Pull keep a label; any other action destroys the text object.
			switch (annotationNote.Technical.SlurActionType)
			{
				case Privaria.Annotation.V1.SlurActionType.Hammer:
					slurText.text = "H";
					break;
				case Privaria.Annotation.V1.SlurActionType.Pull:
					slurText.text = "P";
					break;
				default:
					Destroy(slurText.gameObject);
					slurText = null;
					break;
			}
		}
	}

	/// <summary>
	/// The first call records the marker's authored position and scale, so that later calls such as
	/// those from ResetState mirror from those values and not from an already flipped marker.
	/// </summary>
	void ConfigureStrokeDirection()
	{
		if (strokeDirection != null)
		{
			bool hasStroke = true;
			if (!firstStrokeDirectionPosIsSet)
			{
				firstStrokeDirectionPosIsSet = true;
				firstStrokeDirectionPos = strokeDirection.transform.localPosition;
				firstStrokeDirectionScale = strokeDirection.transform.localScale;
			}
			switch (annotationNote.Technical.StrokeDirection)
			{
				// Down mirrors the marker by negating the y of both its position and its scale.
				case Privaria.Annotation.V1.StrokeDirection.Down:
					Vector3 downLocalPos = firstStrokeDirectionPos;
					downLocalPos.y = -downLocalPos.y;
					strokeDirection.transform.localPosition = downLocalPos;
					Vector3 downLocalScale = firstStrokeDirectionScale;
					downLocalScale.y = -downLocalScale.y;
					strokeDirection.transform.localScale = downLocalScale;
					strokeDirection.SetActive(true);
					break;
				case Privaria.Annotation.V1.StrokeDirection.Up:
					strokeDirection.SetActive(true);
					break;
				default:
					hasStroke = false;
					break;
			}
			if (!firstStrokeDirectionPosIsSet)
			{
				firstStrokeDirectionPosIsSet = true;
				firstStrokeDirectionPos = strokeDirection.transform.localPosition;
				firstStrokeDirectionScale = strokeDirection.transform.localScale;
			}
			// A finger of "0" counts as no finger and is blanked in the annotation itself, so
			// HasFingerText returns false afterwards.
			if (annotationNote.Technical.LhFinger.Equals("0"))
				annotationNote.Technical.LhFinger = "";
			lhFingerText.text = annotationNote.Technical.LhFinger;
			bool hasRhFinger = true;
			// With no stroke, the marker shows the right-hand finger, and the finger letter sets
			// its y relative to the recorded y. For a recorded y of 0.4: p is mirrored to -0.4 and
			// flipped, i goes to -0.22, m to 0.14, a stays at 0.4 and c goes to 0.48. Variants
			// ending in "!" are placed the same way.
			if (annotationNote.Technical.StrokeDirection == Privaria.Annotation.V1.StrokeDirection.Unspecified)
			{
				lhFingerText.text = "";
				strokeDirection.SetActive(true);
				Vector3 fingerLocalPos;
				Vector3 fingerLocalScale;
				switch (annotationNote.Technical.RhFinger)
				{
					case "p":
					case "p!":
						fingerLocalPos = firstStrokeDirectionPos;
						fingerLocalPos.y = -fingerLocalPos.y;
						strokeDirection.transform.localPosition = fingerLocalPos;
						fingerLocalScale = firstStrokeDirectionScale;
						fingerLocalScale.y = -fingerLocalScale.y;
						strokeDirection.transform.localScale = fingerLocalScale;
						break;
					case "i":
					case "i!":
						fingerLocalPos = firstStrokeDirectionPos;
						fingerLocalPos.y = -fingerLocalPos.y * 0.55f;
						strokeDirection.transform.localPosition = fingerLocalPos;
						fingerLocalScale = firstStrokeDirectionScale;
						strokeDirection.transform.localScale = fingerLocalScale;
						break;
					case "m":
					case "m!":
						fingerLocalPos = firstStrokeDirectionPos;
						fingerLocalPos.y = fingerLocalPos.y * 0.35f;
						strokeDirection.transform.localPosition = fingerLocalPos;
						fingerLocalScale = firstStrokeDirectionScale;
						strokeDirection.transform.localScale = fingerLocalScale;
						break;
					case "a":
					case "a!":
						fingerLocalPos = firstStrokeDirectionPos;
						strokeDirection.transform.localPosition = fingerLocalPos;
						fingerLocalScale = firstStrokeDirectionScale;
						strokeDirection.transform.localScale = fingerLocalScale;
						break;
					case "c":
					case "c!":
						fingerLocalPos = firstStrokeDirectionPos;
						fingerLocalPos.y = fingerLocalPos.y * 1.2f;
						strokeDirection.transform.localPosition = fingerLocalPos;
						fingerLocalScale = firstStrokeDirectionScale;
						strokeDirection.transform.localScale = fingerLocalScale;
						break;
					default:
						hasRhFinger = false;
						break;
				}
			}
			// When there is neither a stroke nor a known right-hand finger, the marker is
			// destroyed and nulled, and later code skips it.
			if (!hasStroke && !hasRhFinger)
			{
				Destroy(strokeDirection.gameObject);
				strokeDirection = null;
			}
		}
	}

	/// <summary>
	/// Builds the pitch line in note-local units, so world widths are divided by localScale.x. The
	/// note body comes first, then the slide section, then each tie, and bendHeight carries across
	/// sections so a vibrato zigzag continues without a break.
	/// </summary>
	void ConfigurePitchLine()
	{
		if (pitchLine != null)
		{
			pitchPoint.SetActive(false);
			pitchLine.transform.SetParent(transform);
			hasPitchLine = annotationNote != null
											&& annotationNote.Technical != null
											&& annotationNote.Technical.PitchShift != null;
			LineRenderer pitchRenderer = pitchLine.GetComponent<LineRenderer>();
			Color mainColor = new Color(1, 1, 1, 0.7f);
			pitchRenderer.startColor = mainColor;
			pitchRenderer.endColor = mainColor;
			pitchRenderer.useWorldSpace = false;
			List<Vector3> points = new List<Vector3>();
			pitchLine.SetActive(true);
			float bendHeight = 0;
			// Example: firstWidth 3 with localScale.x 1.5 gives a length of 2, so a vibrato gets
			// points at 0, 0.55, 1.1 and 1.65.
			float noteLengthLocalScale = firstWidth / transform.localScale.x;
			if (hasPitchLine)
			{
				if (annotationNote.Technical.PitchShift.Type == Privaria.Annotation.V1.PitchShiftType.Vibrato)
				{
					int pointCount = 0;
					// Starting from 0, the heights run 0, -0.25, 0.25, -0.25 and so on: the first
					// point is flat, and bendHeight then becomes 0.25 and flips sign on each step.
					for (float i = 0; i < noteLengthLocalScale; i += 0.55f)
					{
						bendHeight = -bendHeight;
						points.Add(new Vector3(i, bendHeight, 0));
						pointCount++;
						if (bendHeight == 0)
							bendHeight = 0.25f;
					}
				}
				else
				{
					for (int i = 0; i < annotationNote.Technical.PitchShift.Points.Count; i++)
					{
						showPitchPoint = true;
						// Point times are divided by 60 to give a fraction of the length, so a
						// time of 30 lands halfway. Pitch p maps to 10 × (log10(p/10 + 10) - 1),
						// so 0 maps to 0 and 90 maps to about 2.79.
						float diff = UnityEngine.Mathf.Log10(annotationNote.Technical.PitchShift.Points[i].Pitch / 10f + 10) - 1;
						points.Add(new Vector3(noteLengthLocalScale * annotationNote.Technical.PitchShift.Points[i].Time / 60f, diff * 10));
					}
				}
			}
			else
			{
				// Without a pitch shift the note body gets a flat line; if no later section sets
				// hasPitchLine, the line is destroyed below.
				points.Add(new Vector3(0, 0, 0));
				points.Add(new Vector3(noteLengthLocalScale, 0, 0));
			}

			// Slide points start where the note body ends, at noteLengthLocalScale.
			if (annotationGlissandoNote != null && annotationGlissandoNote.Technical != null && annotationGlissandoNote.Technical.PitchShift != null)
			{
				hasPitchLine = true;
				float glissandoNoteLengthLocalScale = glissandoEndWidth / transform.localScale.x;
				if (annotationGlissandoNote.Technical.PitchShift.Type == Privaria.Annotation.V1.PitchShiftType.Vibrato)
				{
					int pointCount = 0;
					// The zigzag covers the glissando section, which starts where the note ends.
					for (float i = 0; i < glissandoNoteLengthLocalScale; i += 0.55f)
					{
						bendHeight = -bendHeight;
						points.Add(new Vector3(noteLengthLocalScale + i, bendHeight, 0));
						pointCount++;
						if (bendHeight == 0)
							bendHeight = 0.25f;
					}
				}
				else
				{
					for (int i = 0; i < annotationGlissandoNote.Technical.PitchShift.Points.Count; i++)
					{
						showPitchPoint = true;
						float diff = UnityEngine.Mathf.Log10(annotationGlissandoNote.Technical.PitchShift.Points[i].Pitch / 10f + 10) - 1;
						points.Add(new Vector3(noteLengthLocalScale + glissandoNoteLengthLocalScale * annotationGlissandoNote.Technical.PitchShift.Points[i].Time / 60f, diff * 10));
					}
				}
			}

			foreach (Tie tie in addedTies)
			{
				// Tie.xPos is a world offset from the note start, converted here to local units
				// like the other sections.
				float posX = tie.xPos / transform.localScale.x;
				float noteLength = tie.width / transform.localScale.x;
				if (tie.note.Technical.PitchShift != null)
				{
					hasPitchLine = true;
					if (tie.note.Technical.PitchShift.Type == Privaria.Annotation.V1.PitchShiftType.Vibrato)
					{
						int pointCount = 0;
						for (float i = 0; i < noteLength; i += 0.55f)
						{
							bendHeight = -bendHeight;
							points.Add(new Vector3(posX + i, bendHeight, 0));
							pointCount++;
							if (bendHeight == 0)
								bendHeight = 0.25f;
						}
					}
					else
					{
						for (int i = 0; i < tie.note.Technical.PitchShift.Points.Count; i++)
						{
							showPitchPoint = true;
							float diff = UnityEngine.Mathf.Log10(tie.note.Technical.PitchShift.Points[i].Pitch / 10f + 10) - 1;
							points.Add(new Vector3(posX + noteLength * tie.note.Technical.PitchShift.Points[i].Time / 60f, diff * 10));
						}
					}
				}
				posX += noteLength;
			}
			
			if (hasPitchLine == false)
				pitchLine.SetActive(false);
			else
				pitchLine.SetActive(true);
			// The point stays hidden until AnimatePitchPoint shows it during play.
			pitchPoint.SetActive(false);

			pitchRenderer.positionCount = points.Count;
			pitchRenderer.SetPositions(points.ToArray());
		}

		// A note with no pitch shift in any section loses both the line and the point, and IsBend
		// stays false.
		if (!hasPitchLine && pitchLine != null)
		{
			Destroy(pitchLine.gameObject);
			pitchLine = null;
			Destroy(pitchPoint.gameObject);
			pitchPoint = null;
		}
	}

	void RemoveFingerings()
	{
		if (slurText != null)
			slurText.text = "";
		if (strokeDirection != null)
			strokeDirection.SetActive(false);
	}

	/// <summary>
	/// Only the part above the head sprite's height is scaled by scale, and x and y get the same
	/// factor. Example: head height 1, height 3 and scale 0.5 give 2; with a current y scale of 1,
	/// the note scale becomes 2 by 2.
	/// </summary>
	public void SetHeightScaled(float height, float scale)
	{
		float spriteHeight = HeadBody.GetComponent<SpriteRenderer>().bounds.size.y;
		Vector3 scaleVector = transform.localScale;
		float currentScale = scaleVector.y;
		//scale that works for different heights
		float heightWithoutFixedBase = height - spriteHeight;
		float scaledMoreHeight = spriteHeight + heightWithoutFixedBase * scale;
		float scaling = currentScale / spriteHeight;
		scaleVector.y = scaledMoreHeight * scaling;
		scaleVector.x = scaledMoreHeight * scaling;
		transform.localScale = scaleVector;
		totalHeight = HeadBody.GetComponent<SpriteRenderer>().bounds.size.y;
	}

	/// <summary>
	/// Same height rule as SetHeightScaled, but only the y scale of each piece and headEnd changes.
	/// Example: head height 1, height 3 and scale 0.5 double every piece's y scale.
	/// </summary>
	public void SetHeight(float height, float scale)
	{
		float spriteHeight = HeadBody.GetComponent<SpriteRenderer>().bounds.size.y;
		//scale that works for different heights
		float heightWithoutFixedBase = height - spriteHeight;
		float scaledMoreHeight = spriteHeight + heightWithoutFixedBase * scale;
		float scaling = scaledMoreHeight / spriteHeight;
		foreach (GameObject g in AllSprites())
		{
			Vector3 spriteScale = g.transform.localScale;
			spriteScale.y = spriteScale.y * scaling;
			g.transform.localScale = spriteScale;
		}

		totalHeight = HeadBody.GetComponent<SpriteRenderer>().bounds.size.y;
	}

	public void ScaleNoteHeight(float scale)
	{
		Vector3 changedScale = transform.localScale;
		changedScale.y *= scale;
		transform.localScale = changedScale;
	}

	public void ScaleNoteWidth(float scale)
	{
		Vector3 changedScale = transform.localScale;
		changedScale.x *= scale;
		transform.localScale = changedScale;
	}

	GameObject[] AllSprites()
	{
		List<GameObject> spriteList = new List<GameObject>();
		foreach (GameObject sprite in sprites)
		{
			spriteList.Add(sprite);
		}
		spriteList.Add(headEnd);
		return spriteList.ToArray();
	}

	public void SetWidthVal(float width)
	{
		firstWidth = width;
	}

	/// <summary>
	/// Hides every piece first; TransformSprites then re-enables only the pieces it lays out. A
	/// non-slide note uses the long layout when width exceeds smallWidthLimit, and a slide uses it
	/// when its slide section does.
	/// </summary>
	void SetWidth(float width)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].GetComponent<SpriteRenderer>().enabled = false;
		}
		if (this.firstWidth < 0)
			this.firstWidth = width;
		float[] spriteWidths = new float[tailSprites.Length];

		if ((smallWidthLimit < width && this.annotationGlissandoNote == null)
			|| (smallWidthLimit < this.glissandoEndWidth && this.annotationGlissandoNote != null))
		{
			sprites = tailSprites;
			if (this.annotationGlissandoNote == null)
			{
				// The four fixed widths sum to smallWidthLimit, so the pieces add up to exactly
				// width. Example: width 3 stretches the fifth piece to about 1.727.
				TransformSprites(new float[] { 0.09479165f, 0, 0.6879165f, 0.4360416f, width - smallWidthLimit, 0.05416666f });
			}
			else
			{
				// The second piece takes the note body plus animateStartDistance, and the fifth
				// piece loses the same amount, so the total stays equal to width.
				TransformSprites(new float[] { 0.09479165f, animateStartDistance + firstWidth - 0.09479165f, 0.6879165f, 0.4360416f, width - smallWidthLimit - (this.firstWidth - 0.09479165f) - animateStartDistance, 0.05416666f});
			}
		}
		else
		{
			TransformSpritesForLowerWidth(width);
		}
		UpdateTextPosition(new Vector3(sprites[0].transform.localPosition.x + 0.2f, fretText.transform.localPosition.y, fretText.transform.localPosition.z));
		// During animation the texts are emptied by StartAnimating, so their layout is skipped.
		if (!isAnimating)
		{
			if (String.IsNullOrEmpty(glissandoString))
				UpdateTexts(width);
			else
				UpdateTextsWithGlissando(width);
		}
	}

	/// <summary>
	/// Splits the head width between fret text and finger text. Below 0.55 × smallWidthLimit, the
	/// two are stacked in halves of the head height; below 0.75 × smallWidthLimit, the finger share
	/// is 0.34 instead of 0.3. Example: a head width of 1 at share 0.3 gives fret 0.8 and finger
	/// 0.3, and fret 1.1 when there is no finger text.
	/// </summary>
	void UpdateTexts(float width)
	{
		bool invertText = width < smallWidthLimit * 0.55f;
		float fingerProportion = width < smallWidthLimit * 0.75f ? 0.34f : 0.3f;

		float firstX = sprites[0].GetComponent<RectTransform>().sizeDelta.x + 0.01f;
		float headMeshSize = (sprites[2].GetComponent<RectTransform>().sizeDelta.x * sprites[2].transform.localScale.x);
		float gapX = 0.2f;
		float fretTextSize = headMeshSize * (1 - fingerProportion) + gapX / 2;
		float fingerTextSize = headMeshSize * fingerProportion;
		float height = sprites[2].GetComponent<RectTransform>().sizeDelta.y;
		bool hasFingerText = HasFingerText();
		fingerText.gameObject.SetActive(hasFingerText);
		Vector4 margin = new Vector4(0, 0, 0, 0);
		if (invertText && hasFingerText)
		{
			margin = new Vector4(0, -0.1f, 0, -0.1f);
			float newWidth = (fretTextSize + fingerTextSize);
			height = height / 2;
			fretText.rectTransform.sizeDelta = new Vector2(newWidth, height);
			fretText.transform.localPosition = new Vector3(firstX + newWidth / 2, height / 2, fretText.transform.localPosition.z);
			fingerText.rectTransform.sizeDelta = new Vector2(newWidth, height);
			fingerText.transform.localPosition = new Vector3(firstX + newWidth / 2, -height / 2, fingerText.transform.localPosition.z);
		}
		else
		{
			if (!hasFingerText)
			{
				fretTextSize = fretTextSize + fingerTextSize;
			}
			fretText.rectTransform.sizeDelta = new Vector2(fretTextSize, height);
			fretText.transform.localPosition = new Vector3(firstX + fretTextSize / 2, 0, fretText.transform.localPosition.z);
			fingerText.rectTransform.sizeDelta = new Vector2(fingerTextSize, height);
			fingerText.transform.localPosition = new Vector3(firstX + fretTextSize + gapX / 2 + fingerTextSize / 2, 0, fingerText.transform.localPosition.z);
		}
		fretText.margin = margin;
		fingerText.margin = margin;
	}

	bool HasFingerText()
	{
		return annotationNote != null && !String.IsNullOrEmpty(annotationNote.Technical.LhFinger);
	}

	/// <summary>
	/// Sizes come from the slide section in sprites[1] and not from the head. If that section is at
	/// least digits + 0.66 wide, fixed sizes are used: text "12" on a section 3 wide gives fret 2
	/// and finger 0.66. The glissando text, showing the target fret, is placed over the head.
	/// </summary>
	void UpdateTextsWithGlissando(float width)
	{
		float firstX = sprites[0].GetComponent<RectTransform>().sizeDelta.x + 0.01f;
		float headMeshSize = sprites[2].GetComponent<RectTransform>().sizeDelta.x * sprites[2].transform.localScale.x;
		float glissandoMeshSize = sprites[1].GetComponent<RectTransform>().sizeDelta.x * sprites[1].transform.localScale.x; ;

		bool invertText = glissandoMeshSize < smallWidthLimit * 0.55f;
		float fingerProportion = width < smallWidthLimit * 0.75f ? 0.34f : 0.3f;
		float gapX = 0.2f;
		float fretTextSize = glissandoMeshSize * (1 - fingerProportion) + gapX / 2;
		float fingerTextSize = glissandoMeshSize * fingerProportion;
		float digits = text.Length > 1 ? 2 : 1;
		float digitLimit = 0.66f;
		if (glissandoMeshSize >= digits + digitLimit)
		{
			fretTextSize = digits;
			fingerTextSize = digitLimit;
		}

		float height = sprites[2].GetComponent<RectTransform>().sizeDelta.y;
		bool hasFingerText = HasFingerText();
		fingerText.gameObject.SetActive(hasFingerText);
		Vector4 margin = new Vector4(0, 0, 0, 0);
		if (invertText && hasFingerText)
		{
			margin = new Vector4(0, -0.1f, 0, -0.1f);
			float newWidth = (fretTextSize + fingerTextSize);
			height = height / 2;
			fretText.rectTransform.sizeDelta = new Vector2(newWidth, height);
			fretText.transform.localPosition = new Vector3(firstX + newWidth / 2, height / 2, fretText.transform.localPosition.z);
			fingerText.rectTransform.sizeDelta = new Vector2(newWidth, height);
			fingerText.transform.localPosition = new Vector3(firstX + newWidth / 2, -height / 2, fingerText.transform.localPosition.z);
		}
		else
		{
			if (!hasFingerText)
			{
				fretTextSize = fretTextSize + fingerTextSize;
			}
			fretText.rectTransform.sizeDelta = new Vector2(fretTextSize, height);
			fretText.transform.localPosition = new Vector3(firstX + fretTextSize / 2, 0, fretText.transform.localPosition.z);
			fingerText.rectTransform.sizeDelta = new Vector2(fingerTextSize, height);
			fingerText.transform.localPosition = new Vector3(firstX + fretTextSize + gapX / 2 + fingerTextSize / 2, 0, fingerText.transform.localPosition.z);
		}
		fretText.margin = margin;
		fingerText.margin = margin;

		glissandoText.gameObject.SetActive(true);
		glissandoText.transform.SetParent(transform);
		glissandoText.transform.localPosition = new Vector3(sprites[2].transform.localPosition.x, 0, glissandoText.transform.localPosition.z);
		glissandoText.rectTransform.sizeDelta = new Vector2(headMeshSize, height);
		glissandoText.text = annotationGlissandoNote.Technical.Fret.ToString();
	}

	public void AnimatePitchLine(float width)
	{
		LineRenderer pitchRenderer = pitchLine.GetComponent<LineRenderer>();
		// When less than 0.2 of width remains, the line and point are hidden and the points are
		// left as they are.
		if (width < 0.2)
		{
			pitchPoint.SetActive(false);
			pitchLine.SetActive(false);
			return;
		}
		// The first call only records the start width and the x of the first point; trimming
		// starts on the next call.
		if (pitchStartWidth < 0.1)
		{
			pitchStartWidth = width;
			if (pitchRenderer.positionCount > 0)
				pitchLineFirstPos = pitchRenderer.GetPosition(0).x;
		}
		else
		{
			// How much of the full note width has passed the line, in local units.
			float coveredWidth = ((firstWidth + glissandoEndWidth + addedTieWidth) - width) / transform.localScale.x;
			List<Vector3> points = new List<Vector3>();
			for (int i = 0; i < pitchRenderer.positionCount - 1; i++)
			{
				Vector3 point = pitchRenderer.GetPosition(i);
				Vector3 nextPoint = pitchRenderer.GetPosition(i + 1);
				float heightdiff = nextPoint.y - point.y;
				float xdiff = nextPoint.x - point.x;
				float distFromPitchStart = (pitchLineFirstPos + coveredWidth - point.x);
				// Near-vertical segments are skipped, which avoids dividing by a tiny xdiff.
				if (xdiff < 0.01) continue;
				// A point behind the cut is moved onto it with y interpolated along its segment.
				// Example: a segment from (0,0) to (2,1) with the cut at 0.5 moves the point to
				// (0.5, 0.25).
				if (point.x < pitchLineFirstPos + coveredWidth)
				{
					point.x += distFromPitchStart;
					point.y += (heightdiff / xdiff * distFromPitchStart);
				}
				if (nextPoint.x > pitchLineFirstPos + coveredWidth)
				{
					points.Add(point);
				}
			}
			// The last point is always kept, so the line still reaches the note's end.
			points.Add(pitchRenderer.GetPosition(pitchRenderer.positionCount - 1));
			Vector3[] pointsArray = points.ToArray();
			pitchRenderer.SetPositions(pointsArray);
			pitchRenderer.positionCount = points.Count;
		}
	}

	/// <summary>
	/// Places the point at local x 0, with y equal to the pitch offset divided by the line's y
	/// scale, and returns that y. Example: 0.6 with a line scale of 2 gives 0.3.
	/// </summary>
	public float AnimatePitchPoint(float pitch)
	{
		pitchPoint.SetActive(true);
		if (currentPitch < -10)
		{
			currentPitch = pitch;
		}
		else
		{
			float lastPitch = currentPitch;
			currentPitch = pitch;
		}
		Vector3 point = pitchPoint.transform.localPosition;
		point.x = 0;
		point.y = currentPitch / pitchLine.transform.localScale.y;
		pitchPoint.transform.localPosition = point;
		return point.y;
	}

	public void SetWidthForAnimate(float width)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].GetComponent<SpriteRenderer>().enabled = false;
		}
		// The first call lays out the full width and records each piece's width, and later calls
		// shrink those recorded widths.
		if (animateStartWidth < 0.1f)
		{
			animateStartWidth = width;
			SetWidth(width);
			animateWidths = new float[sprites.Length];
			float totalWidth = 0;
			for (int i = 0; i < sprites.Length; i++)
			{
				animateWidths[i] = sprites[i].GetComponent<SpriteRenderer>().bounds.size.x;
				totalWidth += animateWidths[i];
			}
		}
		else
		{
			float[] spriteWidths = new float[animateWidths.Length];
			for (int i = 0; i < animateWidths.Length; i++)
			{
				spriteWidths[i] = animateWidths[i];
			}

			// The passed width is taken from piece 1 first. Any overflow then moves through pieces
			// 2, 4 (when present), 3 and 0, with each clamped at 0. Example: recorded widths 0.1,
			// 1, 0.7, 0.4, 2 and 0.05 with 1.5 passed leave piece 1 at 0 and piece 2 at 0.2.
			float passedWidth = animateStartWidth - width;
			spriteWidths[1] -= passedWidth;
			float movement = 0;
			if (spriteWidths[1] < 0)
			{
				movement = spriteWidths[1];
				spriteWidths[1] = 0;
			}
			spriteWidths[2] += movement;
			movement = 0;
			if (spriteWidths[2] < 0)
			{
				movement = spriteWidths[2];
				spriteWidths[2] = 0;
			}
			if (animateWidths.Length > 4)
			{
				spriteWidths[4] += movement;
				movement = 0;
				if (spriteWidths[4] < 0)
				{
					movement = spriteWidths[4];
					spriteWidths[4] = 0;
				}
			}
			spriteWidths[3] += movement;
			movement = 0;
			if (spriteWidths[3] < 0)
			{
				movement = spriteWidths[3];
				spriteWidths[3] = 0;
			}
			spriteWidths[0] += movement;
			if (spriteWidths[0] < 0)
			{
				spriteWidths[0] = 0;
			}

			TransformSprites(spriteWidths);
			float totalSpriteWidth = 0;
			for (int i = 0; i < sprites.Length; i++)
			{
				totalSpriteWidth += sprites[i].GetComponent<SpriteRenderer>().bounds.size.x;
			}

			if (pitchLine != null)
			{
				LineRenderer pitchRenderer = pitchLine.GetComponent<LineRenderer>();
				float coveredWidth = passedWidth / transform.localScale.x;
				List<Vector3> points = new List<Vector3>();
				for (int i = 0; i < pitchRenderer.positionCount - 1; i++)
				{
					Vector3 point = pitchRenderer.GetPosition(i);
					Vector3 nextPoint = pitchRenderer.GetPosition(i + 1);
					// Points whose next point is already behind the cut are dropped, and the last
					// point is always kept.
					if (nextPoint.x < pitchLineFirstPos + coveredWidth)
						continue;
					points.Add(point);
				}
				points.Add(pitchRenderer.GetPosition(pitchRenderer.positionCount - 1));
				pitchRenderer.SetPositions(points.ToArray());
				pitchRenderer.positionCount = points.Count;
			}
		}
	}

	/// <summary>
	/// The short layout uses the first two tail pieces, the head and headEnd. Its three fixed
	/// widths sum to 0.8774998, so the head shrinks by the shortfall. Example: width 0.6 gives a
	/// head width of about 0.41 and a total of 0.6 for a non-slide note.
	/// </summary>
	void TransformSpritesForLowerWidth(float width)
	{
		sprites = new GameObject[4] { tailSprites[0], tailSprites[1], HeadBody, headEnd };
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].GetComponent<SpriteRenderer>().enabled = true;
		}

		float restWidth = (0.8774998f - width);
		if (this.annotationGlissandoNote == null)
		{
			TransformSprites(new float[] { 0.09479165f, 0, 0.6879165f - restWidth, 0.09479165f });
		}
		else
		{
			TransformSprites(new float[] { 0.09479165f, this.firstWidth - 0.1895833f, 0.6879165f - restWidth - this.firstWidth, 0.09479165f });
		}
	}
	/// <summary>
	/// Lays pieces out left to right from local x 0. Each piece is scaled by its wanted world width
	/// over its current world width, and positions are converted to local units. Example: wanting
	/// 1.0 from a current width of 0.5 at scale.x 2 gives scale.x 4. A piece whose current width is
	/// 0 gets scale 0, and sprites must have at least as many entries as the array.
	/// </summary>
	void TransformSprites(float[] wantedSpriteWidths)
	{
		float x = 0;
		for (int i = 0; i < wantedSpriteWidths.Length; i++)
		{
			float newWidth = wantedSpriteWidths[i];
			float newWidthTranslated = newWidth / transform.localScale.x;
			float spriteWidth = sprites[i].GetComponent<SpriteRenderer>().bounds.size.x;
			float widthScaling = 0;
			if (spriteWidth > 0)
				widthScaling = newWidth / spriteWidth;
			Vector3 localScale = sprites[i].transform.localScale;
			localScale.x = localScale.x * widthScaling;
			Vector3 localPos = sprites[i].transform.localPosition;
			localPos.x = x + newWidthTranslated / 2;
			sprites[i].transform.localScale = localScale;
			sprites[i].transform.localPosition = localPos;
			sprites[i].GetComponent<SpriteRenderer>().enabled = true;
			x = x + newWidthTranslated;
		}
		CalculateTotalWidth();
	}

	/// <summary>
	/// totalWidth is the sum of the world bounds of the current pieces, and the width property
	/// reads it.
	/// </summary>
	void CalculateTotalWidth()
	{
		float widthSum = 0;
		foreach (GameObject s in sprites)
		{
			widthSum += s.GetComponent<SpriteRenderer>().bounds.size.x;
		}
		totalWidth = widthSum;
	}

	void UpdateTextPosition(Vector3 position)
	{
	}

	// Update is called once per frame
	void Update()
	{
		// An idle note that is more than missTimeMargin ahead costs nothing; once it is near or
		// past the line (negative time left), it is processed every frame.
		float timeLeft = TimeFromPlayLine();
		if (!isAnimating && !failed && timeLeft > missTimeMargin)
			return;

		if (playLine == null || PauseMenu.GameIsPaused) return;

		// Timing judgement runs only in Normal mode. autoPlay scores within 0.02 s of the line,
		// and an unplayed note 0.4 s past the line is scored as wrong once, guarded by seen.
		if (GameInfo.gameMode == GameMode.Normal)
		{
			if (autoPlay && timeLeft < 0.02f && !seen && !hasPlayed)
			{
				seen = true;
				OnPlayedCorrect();
			}

			if (timeLeft < -missTimeMargin && !seen)
			{
				seen = true;
				if (!hasPlayed)
				{
					OnPlayedWrong();
				}
			}
		}

		if (failed)
		{
			fadeAway(Time.deltaTime);
			if (pitchPoint != null)
				pitchPoint.SetActive(false);
		}

		if (isAnimating)
		{
			float dist = PlayLinePos() - animateStartPosX;
			// Remaining width is the full width minus how far the play line has moved since the
			// hit, plus the hit-time distance. Example: full width 3, start distance 0.1 and a
			// movement of 1 give 2.1.
			float newWidth = firstWidth + glissandoEndWidth + addedTieWidth - dist + animateStartDistance;
			float minRemainingWidth = 0.1f;
			float expectedPitch = annotationNote.Pitch.PitchNumber;

			//glissando calculations
			if (!failed && glissandoEndWidth > 0 && glissandoText.text != "")
			{
				PrivariaLogger.Log(addedTieWidth + " " + glissandoEndWidth + " " + firstWidth);
				// Fraction of the note body already consumed. Example: firstWidth 2, slide 1, no
				// ties and newWidth 2.5 leave 1.5 of the body, so the ratio is 0.25. Reaching 1
				// blanks the text, which freezes the ratio at 1.
				glissandoRatio = 1 - ((newWidth - addedTieWidth - glissandoEndWidth) / firstWidth);
				if (glissandoRatio < 0)
					glissandoRatio = 0.01f;
				if (glissandoRatio >= 1)
				{
					glissandoRatio = 1;
					glissandoText.text = "";
				}
			}
			if (glissandoRatio > 0)
			{
				// The expected pitch moves linearly from the note's pitch toward the slide
				// target's pitch.
				expectedPitch += glissandoRatio * (annotationGlissandoNote.Pitch.PitchNumber - annotationNote.Pitch.PitchNumber);
			}

			// minRemainingWidth is a width threshold here. Once 0.1 or less remains, the note is marked
			// failed and made transparent, which ends the pitch checks.
			if (newWidth > minRemainingWidth)
			{
				if (!failed)
				{
					// Moving the note to the play line each frame, while shrinking it, keeps its
					// right end fixed on screen.
					SetPosToPlayline();
					SetWidthForAnimate(newWidth);
				}
			}
			else
			{
				failed = true;
				SetColor(new Color(0, 0, 0, 0));
			}

			float pitchMargin = 0.7f;
			// The tolerance is ±0.7 plus up to 3 more that shrinks as the slide advances. Example:
			// expected 60 at ratio 0.5 accepts 58.8 to 61.2, at ratio 0 it accepts 56.3 to 63.7,
			// and at ratio 1 it accepts 59.3 to 60.7.
			float minPitch = expectedPitch - pitchMargin - 3 * (1 - glissandoRatio);
			float maxPitch = expectedPitch + pitchMargin + 3 * (1 - glissandoRatio);
			float closest = gameController.audioController.getClosestActiveNote(expectedPitch);
			if (!failed)
			{
				if (closest > minPitch && closest < maxPitch)
				{
					prevSuccessPitch = closest;
					pitchMissCount = 0;
				}
				else
				{
					// Up to 20 consecutive misses are bridged by showing the last good pitch; the
					// 21st fails the note unless autoPlay is on.
					pitchMissCount++;
					if (pitchMissCount > 20)
					{
						if (!autoPlay)
						{
							failed = true;
							SetRedColor();
						}
					}
					else
					{
						closest = prevSuccessPitch;
					}
				}

				// The bend is 2 × (log10(|diff| × 10 + 10) - 1), signed like diff. Example: a diff
				// of 1 gives about 0.60, and a diff of -1 gives about -0.60.
				float pitchDifference = closest - expectedPitch;
				float bendDifference = UnityEngine.Mathf.Log10(UnityEngine.Mathf.Abs(pitchDifference) * 10 + 10) - 1;
				bendDifference = bendDifference * 2;
				if (pitchDifference < 0)
					bendDifference = -bendDifference;

				if (!failed && dist > animateStartDistance && hasPitchLine)
					AnimatePitchLine(newWidth);
				// The pitch point is shown only for bends, and only outside the middle of a slide.
				if (showPitchPoint && !failed && newWidth > 0 && hasPitchLine && (glissandoRatio == 0 || glissandoRatio == 1))
				{
					AnimatePitchPoint(bendDifference);
				}
				else
				{
					if (pitchPoint != null)
						pitchPoint.SetActive(false);
				}
			}

			SetAfterGlow();

			// Four seconds of game time after the hit, the note is deactivated whether or not it
			// was failed.
			if (gameController.elapsedGameTime - animateStartTime > 4)
			{
				isAnimating = false;
				SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each frame the note widens by 7% and flattens by 15%, and shifts left by half the added
	/// width to stay centred; it is destroyed once the given seconds have passed.
	/// </summary>
	IEnumerator WidenAndFlattenAndDestroy(float time)
	{
		float widthFactor = 1.07f;
		float heightFactor = 0.85f;
		for (float i = time; i >= 0; i -= Time.deltaTime)
		{
			Vector3 pos = transform.localPosition;
			float posX = transform.localScale.x * (widthFactor - 1) / 2;
			pos.x = pos.x - posX;
			transform.localPosition = pos;
			ScaleNoteHeight(heightFactor);
			ScaleNoteWidth(widthFactor);
			yield return null;
		}

		Destroy(gameObject);
	}

	public bool IsPlaying()
	{
		return true;
	}

	/// <summary>
	/// Accepts any hit with less than playTimeMargin left, including hits after the note passed the
	/// line, and returns whether the note has been played at any point. The `this != null` check
	/// uses Unity's override, so it is false for a destroyed object.
	/// </summary>
	public bool OnPlayed(float timeDiff)
	{
		if (this != null && hasPlayed == false)
		{
			playTime = TimeFromPlayLine();
			if (playTime < playTimeMargin)
			{
				hasPlayed = true;
				seen = true;
				OnPlayedCorrect();
			}
		}
		return hasPlayed;
	}

	public float DistanceFromPlayLine()
	{
		// Positive while the note is still ahead of the play line.
		return this.transform.localPosition.x - PlayLinePos();
	}

	float PlayLinePos()
	{
		// The play line position is the camera x plus the line's local x plus half the line
		// sprite's world width.
		return gameController.cameraController.mainCamera.transform.localPosition.x + playLine.transform.localPosition.x + playLine.GetComponent<SpriteRenderer>().bounds.size.x / 2;
	}

	void SetPosToPlayline()
	{
		Vector3 localPos = transform.localPosition;
		float distFromPlayline = DistanceFromPlayLine();
		localPos.x = localPos.x - distFromPlayline;
		transform.localPosition = localPos;
	}

	/// <summary>
	/// The first call places the glow at the hit-time distance plus half its width, in note-local
	/// units, and then reparents it to the camera so it stays put while the note moves. Alpha
	/// starts at 0.5 and drops by the frame time each frame.
	/// </summary>
	void SetAfterGlow()
	{
		SpriteRenderer afterGlowSprite = afterGlow.GetComponent<SpriteRenderer>();
		Color col = afterGlowSprite.color;
		col.a = col.a - Time.deltaTime;
		if (!afterGlowStarted)
		{
			afterGlow.transform.SetParent(transform);
			afterGlowStarted = true;
			afterGlow.SetActive(true);
			col.a = 0.5f;
			Vector3 pos = new Vector3();
			pos.y = 0;
			pos.x = (afterGlowDistance + afterGlowSprite.bounds.size.x / 2) / this.transform.localScale.x;
			pos.z = -0.100009f;
			afterGlow.transform.localPosition = pos;
			afterGlow.transform.SetParent(gameController.cameraController.transform);
		}

		afterGlowSprite.color = col;
	}

	public float HotTime()
	{
		// Hot zone width over note speed, in seconds.
		return playlineHotZoneWidth / gameController.currentNoteSpeed;
	}

	public float TimeFromPlayLine()
	{
		if (playLine == null)
			return 0;
		// Seconds until the note reaches the line; for example, a distance of 2 at speed 4 gives
		// 0.5. Without a play line this is 0.
		return DistanceFromPlayLine() / gameController.currentNoteSpeed;
	}

	void OnPlayedCorrect()
	{
		hasPlayed = true;
		if (gameController != null)
		{
			// The offset is reported in milliseconds, truncated; for example, 0.05 s early gives
			// 50.
			gameController.NoteGotScore(scoreValue, this, (int)(1000 * TimeFromPlayLine()));
			StartAnimating();
		}
	}

	void SetRedColor()
	{
		SetColor(Color.red);
		if (glissandoText != null)
		{
			sprites[1].GetComponent<SpriteGradient>().SetColor(Color.red, Color.red);
		}
	}

	void OnPlayedWrong()
	{
		// The note is reported with a score of 0 and a fixed offset value, and it starts fading
		// through failed in Update.
		SetRedColor();
		failed = true;
		hasPlayed = true;
		if (gameController != null)
		{
			gameController.NoteGotScore(0, this, 100000);
		}
	}

	public bool WasHot(float timeDiff)
	{
		if (hasPlayed)
		{
			return false;
		}
		// timeDiff shifts the check in time; a note already played never counts as hot.
		float t = TimeFromPlayLine() + timeDiff;
		return t < hotTimeMargin && t > -hotEndTimeMargin;
	}

	public bool WasPlayable(float timeDiff)
	{
		if (hasPlayed)
		{
			return false;
		}
		float t = TimeFromPlayLine() + timeDiff;
		return t < playTimeMargin && t > -lateTimeMargin;
	}

	void StartAnimating()
	{
		// Only a note marked as played starts the animation, so OnPlayedCorrect sets hasPlayed
		// first.
		if (!hasPlayed)
			return;
		// Slur, pitch line and glissando text move to the parent so they stay fixed while
		// SetPosToPlayline moves the note, and the glow moves to the camera.
		if (slur != null)
		{
			slur.transform.SetParent(transform.parent);
		}
		if (pitchLine != null)
		{
			pitchLine.transform.SetParent(transform.parent);
		}
		if (glissandoText != null)
		{
			glissandoText.transform.SetParent(transform.parent);
		}
		afterGlow.transform.SetParent(gameController.cameraController.transform);
		animateStartTime = gameController.elapsedGameTime;
		RemoveFingerings();
		lhFingerText.text = "";
		float absPlayTime = playTime;
		if (absPlayTime < 0)
			absPlayTime = -absPlayTime;
		float t = (absPlayTime / playTimeMargin) / 1.5f;
		fadeFactor = 0.99f - ((absPlayTime / playTimeMargin) / 5f);
		fretText.text = "";
		fingerText.text = "";
		// Hit-time distance feeds the width formula in Update and the glow placement.
		animateStartDistance = DistanceFromPlayLine();
		afterGlowDistance = animateStartDistance;
		// Note position minus its distance is the play line x at hit time.
		animateStartPosX = this.transform.localPosition.x - animateStartDistance;
		isAnimating = true;

		// Pitch misses before any good frame fall back to the note's own pitch.
		prevSuccessPitch = annotationNote.Pitch.PitchNumber;
	}

	float GetWidthFromSprites(GameObject[] components)
	{
		float widthSum = 0;
		foreach (GameObject c in components)
		{
			widthSum += c.GetComponent<SpriteRenderer>().bounds.size.x;
		}
		return widthSum;
	}

	/// <summary>
	/// Lowers alpha on every visual part by amount; Update passes the frame time, so fully opaque
	/// parts vanish in about one second.
	/// </summary>
	public void fadeAway(float amount)
	{
		Color col;

		if (glissandoText != null)
		{
			SpriteGradient spriteGradient = sprites[1].GetComponent<SpriteGradient>();
			Color left = spriteGradient.leftColor;
			left.a = left.a - amount;
			Color right = spriteGradient.rightColor;
			right.a = right.a - amount;
			spriteGradient.SetColor(left, right);
		}

		foreach (GameObject spriteObject in sprites)
		{
			SpriteRenderer sprite = spriteObject.GetComponent<SpriteRenderer>();

			col = sprite.color;
			col.a = col.a - amount;
			sprite.color = col;
		}

		if (pitchLine != null)
		{
			LineRenderer pitchRenderer = pitchLine.GetComponent<LineRenderer>();
			col = pitchRenderer.startColor;
			col.a = col.a - amount;
			pitchRenderer.startColor = col;
			pitchRenderer.endColor = col;
		}

		if (glissandoText != null)
		{
			col = glissandoText.color;
			col.a = col.a - amount;
			glissandoText.color = col;
		}

		if (slurText != null)
		{
			col = slurText.color;
			col.a = col.a - amount;
			slurText.color = col;
		}

		if (strokeDirection != null)
		{
			SpriteRenderer sr = strokeDirection.GetComponent<SpriteRenderer>();
			col = sr.color;
			col.a = col.a - amount;
			sr.color = col;
		}

		if (pitchPoint != null)
		{
			SpriteRenderer sr = pitchPoint.GetComponent<SpriteRenderer>();
			col = sr.color;
			col.a = col.a - amount;
			sr.color = col;
		}
	}
	private Color currentColor;

	/// <summary>
	/// headEnd is coloured separately, because the long layout's sprites array does not include it.
	/// </summary>
	public void SetColor(Color color)
	{
		currentColor = color;
		foreach (GameObject c in sprites)
		{
			if (c != null)
				c.GetComponent<SpriteRenderer>().color = color;
		}
		headEnd.GetComponent<SpriteRenderer>().color = color;
	}

	/// <summary>
	/// Records one tied extension: its world x offset from the note start, its width, and the
	/// annotation note whose pitch shift ConfigurePitchLine draws along it.
	/// </summary>
	public class Tie
	{
		public float xPos;
		public float width;
		public Privaria.Annotation.V1.Note note;

		public Tie(float xPos, float width, Privaria.Annotation.V1.Note note)
		{
			this.xPos = xPos;
			this.width = width;
			this.note = note;
		}
	}
}
