/*
 * Builds the tutorial song list: at Start it clears the content view and, when TutorialInfo has
 * song annotations, requests all songs from the API client. Each song annotation whose id is among
 * the tutorial annotations becomes a row, so one song can yield several rows. Selecting a row
 * stores it and opens the annotation popup; practice then saves the pick to TutorialInfo, sets it
 * as the goal song and opens the tuner, which returns here.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Privaria.Gateway.V1;

using static TutorialInfo;

public class TutorialSongsListController : MonoBehaviour
{

    [SerializeField] private GameObject contentView = null;
    [SerializeField] private TutorialSongCell cellPrefab = null;
    [SerializeField] private TutorialSelectedAnnotationPopup selectedAnnotationPopup = null;
    [SerializeField] private LoadingView listLoadingView = null;
    [SerializeField] private LoadingView loadingView = null;

    private TutorialSong[] songs;
    private TutorialSong selectedSong;

    private List<TutorialSongCell> songCellsList = new List<TutorialSongCell>();

    void Start()
    {
        ClearList();
        // Without annotations nothing is requested and the list stays empty.
        if (TutorialInfo.songAnnotations == null) {
            return;
        }
        GetSongs();
    }

    private void ClearList()
    {
        // Remove all songs
        for (int i = contentView.transform.childCount - 1; i >= 0; i--)
        {
            // Walking backwards keeps indexes valid; unparenting drops the child from childCount
            // at once, since Destroy only takes effect at frame end.
            Transform child = contentView.transform.GetChild(i);
            child.transform.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    private void GetSongs()
    {
        List<SongInfo> songList = new List<SongInfo>();

        ClearList();

        listLoadingView.Show();

        APIClientSingleton.Instance.ListSongs(
                    new ListSongsRequest(),
                    (r) =>
                    {
                        // Unity's overloaded == makes a destroyed controller compare equal to
                        // null, so a reply arriving after a scene change is ignored.
                        if (this != null)
                        {
                            listLoadingView.Hide();
                            PrivariaLogger.Log("Got Songs: " + r.Songs.Count);
                            LoadSongs(r.Songs);
                        }
                    },
                    (_e) =>
                    {
                        PrivariaLogger.Log("Got Error: " + _e);
                        if (this != null)
                        {
                            listLoadingView.Hide();
                        }
                    });
    }

    private void LoadSongs(Google.Protobuf.Collections.RepeatedField<Song> protoSongs)
    {
        songs = FilteredList(protoSongs);
        PopulateList();
    }

    private TutorialSong[] FilteredList(Google.Protobuf.Collections.RepeatedField<Song> protoSongs)
    {
        List<string> tutorialAnnotationIds = new List<string>();
        List<TutorialSong> finalSongs = new List<TutorialSong>();

        foreach (APIClient.SongAnnotation songAnnotation in TutorialInfo.songAnnotations)
        {
            tutorialAnnotationIds.Add(songAnnotation.annotationId);
        }

        foreach (Song song in protoSongs)
        {
            foreach(Annotation annotation in song.Annotations)
            {
                // Rows follow the API's song order and each song's annotation order, not the order
                // of TutorialInfo.songAnnotations; the song ids stored there are not checked.
                if (tutorialAnnotationIds.Contains(annotation.Id)) 
                {
                    finalSongs.Add(new TutorialSong(song, annotation));
                }
            }
        }

        return finalSongs.ToArray();
    }

    private string TutorialAnnotationIdForSong(Song song)
    {
        // Returns the first annotation id whose song id matches, or null when none does.
        foreach (APIClient.SongAnnotation songAnnotation in TutorialInfo.songAnnotations)
        {
            if (songAnnotation.songId == song.Id)
            {
                return songAnnotation.annotationId;
            }
        }
        return null;
    }

    private void PopulateList(int startIndex = 0)
    {
        for (int i = startIndex; i < songs.Length; i++)
        {
            TutorialSongCell songCell = Instantiate(cellPrefab);
            songCell.transform.SetParent(contentView.transform, false);
            TutorialSong song = songs[i];
            // Each click listener captures this per-iteration copy rather than the shared loop
            // variable.
            int index = i;
            songCell.ConfigureWithSong(song.song, song.annotation);
            songCell.button.onClick.AddListener(() => OnSongCellSelected(index));
            songCellsList.Add(songCell);
        }
    }

    public void OnSongCellSelected(int index)
    {
        PrivariaLogger.Log("Song selected at index: " + index);
        // The field, not this local that shadows it, is what practice reads later.
        TutorialSong selectedSong = songs[index];
        this.selectedSong = selectedSong;
        PrivariaFirebase.LogEvent("tutorial_click_song", "annotation_id", this.selectedSong.annotation.Id);
        selectedAnnotationPopup.ShowWithSong(selectedSong.song, selectedSong.annotation);
    }


    public void OnSongPracticeButtonPressed()
    {
        PrivariaLogger.Log("TIME FOR PRACTICE: " + selectedSong);
        PrivariaFirebase.LogEvent("tutorial_select_song", "annotation_id", this.selectedSong.annotation.Id);
        TutorialInfo.selectedSongAnnotation = new APIClient.SongAnnotation(this.selectedSong.song.Id, this.selectedSong.annotation.Id);
        // The goal song is set without waiting for the result; errors are only logged and the
        // tuner loads anyway.
        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong(
           this.selectedSong.song.Id,
           this.selectedSong.annotation.Id,
           () =>
           {
           },
           (_e) =>
           {
               PrivariaLogger.Log("Got Error: " + _e);
           });

        // The tuner comes back to this list.
        TunerInfo.tunerReturnScene = PrivariaScene.TutorialSongsList;
        PrivariaSceneManager.LoadScene(PrivariaScene.Tuner);
    }

    public void OnBackButtonPressed()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.TutorialSkillLevel);
    }

    /// <summary>
    /// Pairs a song with one of its tutorial annotations, one per row.
    /// </summary>
    public class TutorialSong {

        public Song song;
        public Annotation annotation;

        public TutorialSong (Song song, Annotation annotation)
        {
            this.song = song;
            this.annotation = annotation;
        }
    }
}
