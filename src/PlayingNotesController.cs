/*
 * When it starts, builds a grid of 40 copies of the first note object. It then reshapes the
 * original into a tall black bar and caches the game controller's audio controller.
 */
using UnityEngine;

public class PlayingNotesController : MonoBehaviour
{
    

    public GameController gameController;

    AudioController audioController;


    public GameObject[] notes;
    GameObject[] squares = new GameObject[40];

    void Start()
    {
        var firstx = notes[0].transform.localPosition.x + 0.5f;
        var firsty = notes[0].transform.localPosition.y;
        for (int i = 0; i < squares.Length; i++)
        {
            squares[i] = Instantiate(notes[0], this.transform);

            Vector3 pos = squares[i].transform.localPosition;
            int m = i;
            // Slot 19 is skipped: i 18 gives m 18 (column 3, row 3), while i 19 gives m 20 (column
            // 0, row 4). The 40 copies therefore fill slots 0 to 40 with slot 19 empty, 5 per row,
            // spaced 1 unit across and 0.6 up.
            if (m > 18) m++;
            pos.x = firstx + (m % 5);
            pos.y = firsty + 0.6f * (m / 5);

            squares[i].transform.localPosition = pos;
        }
        // The template is changed only after cloning, so the copies keep its original scale,
        // position and colour.
        notes[0].transform.localScale = new Vector3(.5f, 3.6f, 1);
        notes[0].transform.localPosition += new Vector3(0, 1.5f, 0);
        notes[0].GetComponent<SpriteRenderer>().color = Color.black;

        audioController = this.gameController.audioController;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
