/*
 * Keeps the state of a practice session and connects it to the backend API: the user's goal song,
 * the recommended exercise with its annotation, per-exercise scores, remembered tempos and a
 * history of played exercises. GetCurrentGoalSong and SetCurrentGoalSong both lead to
 * GetCurrentSong, which stores the song and asks the ExercisesHandlerSingleton instance for the
 * current exercise through GetCurrentExercise, GetNextExercise and LoadExercises. LoadExercises
 * gets the next exercise from the API client, fetches its annotation if it is not cached, and
 * wraps both in an ExerciseInfo. PlayExercise then writes the song, game mode and tempo into
 * GameInfo and loads the matching scene. Results are reported back through FinishedExercise and
 * FinishedSong.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Privaria.Gateway.V1;
using Action = System.Action;

/// <summary>
/// Singleton class for handling exercises
/// </summary>
public class ExercisesHandler
{
    /// <summary>
    /// Number of iterations
    /// </summary>
    public int iterations = 0;

    /// <summary>
    /// Current tempo for exercises
    /// </summary>
    public int currentTempo = 35;

    /// <summary>
    /// Backing field; assigning through activeExercises also calls ReloadLocally, while
    /// LoadExercises writes this field directly and keeps currentExercise and scores.
    /// </summary>
    private ExerciseInfo[] _activeExercises;

    /// <summary>
    /// Current exercise
    /// </summary>
    public ExerciseInfo currentExercise;

    /// <summary>
    /// Current song
    /// </summary>
    public Song currentSong;

    /// <summary>
    /// Dictionary for annotations
    /// </summary>
    private Dictionary<string, Annotation> annotations = new Dictionary<string, Annotation>();

    /// <summary>
    /// Tempos for exercises
    /// </summary>
    private Dictionary<string, int> exerciseTempos = new Dictionary<string, int>();

    /// <summary>
    /// Previous exercises played
    /// </summary>
    List<ExerciseInfo> previousExercises = new List<ExerciseInfo>();

    /// <summary>
    /// Set current tempo
    /// </summary>
    /// <param name="percentage">Percentage of tempo</param>
    public void setTempo(int percentage)
    {
        // Unlike addToTempo, this does not clamp the value.
        currentTempo = percentage;
    }

    /// <summary>
    /// Add to current tempo
    /// </summary>
    /// <param name="percentage">Percentage to add to current tempo</param>
    public void addToTempo(int percentage)
    {
        // Keeps the tempo within 25 to 125. Example: 120 plus 10 becomes 125.
        currentTempo += percentage;
        if (currentTempo > 125)
            currentTempo = 125;
        if (currentTempo < 25)
            currentTempo = 25;
    }

    /// <summary>
    /// Scores for exercises
    /// </summary>
    Dictionary<string, int> scores = new Dictionary<string, int>();

    /// <summary>
    /// Active exercises
    /// </summary>
    public ExerciseInfo[] activeExercises
    {
        get
        {
            return _activeExercises;
        }
        set
        {
            _activeExercises = value;
            // Any new list clears the current exercise and recorded scores.
            ReloadLocally();
        }
    }

    /// <summary>
    /// Check if has previous exercise
    /// </summary>
    public bool hasPreviousExercise
    {
        get
        {
            return previousExercises.Count > 0;
        }
    }

    /// <summary>
    /// Check if has to update the exercises
    /// </summary>
    public bool exercisesNeedsUpdate
    {
        get
        {
            if (activeExercises == null)
            {
                return true;
            }
            // The division is done on ints before conversion, so the fraction is lost. Example: 5
            // exercises give 1, so an update is needed once 2 different exercises have scores;
            // with 1 or 2 exercises, a single score is enough.
            double d = activeExercises.Length / 3;
            return scores.Keys.Count > Math.Floor(d);
        }
    }

    /// <summary>
    /// Get current goal song
    /// </summary>
    /// <param name="completed">Completed method</param>
    public void GetCurrentGoalSong(Action completed, Action<Exception> failed)
    {
        // First get current goal song
        APIClientSingleton.Instance.GetUserGoal(
            new GetUserGoalRequest(),
        (r) =>
        {
            // Loads the song named in the goal response, so both goal methods end the same way.
            GetCurrentSong(r.SongId, completed, failed);
        },
        (e) =>
        {
            failed(e);
            // Callers learn of the error through failed before it is logged.
            PrivariaLogger.Log("Got Error: " + e.ToString());
        });
    }

    /// <summary>
    /// Set current goal song
    /// </summary>
    /// <param name="songId">Song Id</param>
    /// <param name="annotationId">Annotation Id</param>
    /// <param name="completed">Completed method</param>
    public void SetCurrentGoalSong(string songId, string annotationId, Action completed, Action<Exception> failed)
    {
        var req = new SetUserGoalRequest
        {
            SongId = songId,
            AnnotationId = annotationId
        };
        APIClientSingleton.Instance.SetUserGoal(
            req,
        (r) =>
        {
            // Uses the song id echoed by the server response rather than the requested id.
            GetCurrentSong(r.SongId, completed, failed);
        },
        (e) =>
        {
            failed(e);
            PrivariaLogger.Log("Got Error: " + e.ToString());
        });
    }

    private void GetCurrentSong(string songId, Action completed, Action<Exception> failed)
    {

        // The song request reports errors to failed, but exercise loading does not, because
        // LoadExercises always calls its completed callback, even on errors.
        PrivariaLogger.Log("Getting current song");
        GetSongRequest req = new GetSongRequest { SongId = songId };

        APIClientSingleton.Instance.GetSong(req,
            (song) =>
            {
                currentSong = song;
                // Asks for the exercise with no previous result range and no success, and calls
                // completed once that lookup finishes.
                ExercisesHandlerSingleton.Instance.GetCurrentExercise(() =>
                {
                    completed();
                }, null, false);
            },
            (e) =>
            {
                failed(e);
            }
        );
    }

    /// <summary>
    /// Increment user progress locally for annotation
    /// </summary>
    /// <param name="annotationId">Annotation Id</param>
    public void IncrementProgressLocallyForAnnotation(string annotationId)
    {
        // Updates every annotation with this id in every listed song, and never lets Completed
        // exceed Total. Example: 3 of 3 stays 3.
        if (SongsListInfo.songs != null)
        {
            foreach (SongInfo songInfo in SongsListInfo.songs)
            {
                foreach (Annotation annotation in songInfo.song.Annotations)
                {
                    if (annotation.Id == annotationId)
                    {
                        if (annotation.UserExerciseProgress.Completed < annotation.UserExerciseProgress.Total)
                        {
                            PrivariaLogger.Log("Incremented progress for Annotation: " + annotation.Inline.DisplayName);
                            annotation.UserExerciseProgress.Completed += 1;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Save score locally for annotation
    /// </summary>
    /// <param name="score">Score</param>
    /// <param name="annotationId">Annotation Id</param>
    public void SaveScoreLocallyForAnnotation(int score, string annotationId)
    {
        // Keeps only the best score. Example: a stored 80 is not replaced by 75 but is replaced by
        // 90.
        if (SongsListInfo.songs != null)
        {
            foreach (SongInfo songInfo in SongsListInfo.songs)
            {
                foreach (Annotation annotation in songInfo.song.Annotations)
                {
                    if (annotation.Id == annotationId)
                    {
                        if (score > annotation.UserBestOverallScore)
                        {
                            annotation.UserBestOverallScore = score;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reload locally
    /// </summary>
    public void ReloadLocally()
    {
        currentExercise = null;
        scores.Clear();
        PrivariaLogger.Log("Locally reloaded");
    }

    /// <summary>
    /// Method for finishing an exercise
    /// </summary>
    /// <param name="exercise">Exercise completed</param>
    /// <param name="result">Result of exercise</param>
    public void FinishedExercise(ExerciseInfo exercise, AnnotationResult result)
    {
        // previousExercises works as a stack for PlayPreviousExercise; scores keeps one entry per
        // exercise id, and a repeat overwrites it.
        previousExercises.Add(exercise);
        scores[exercise.id] = result.OverallScore;

        if (exercise.exercise != null && exercise.exercise.Task != null)
        {
            if (exercise.exercise.Tag != "")
            {
                // Remembers a tempo 3 above the one just played for this tag, used later by
                // PlayExercise when an exercise has no tempo of its own. Example: finishing at 60
                // stores 63.
                exerciseTempos[exercise.exercise.Tag] = currentTempo + 3;
            }
        }

        // The server receives the tempo actually played, not the raised value; the result and any
        // error are ignored.
        CreateExerciseResultRequest req = new CreateExerciseResultRequest
        {
            ExerciseId = exercise.id,
            AnnotationResult = result,
            Result = result.OverallScore,
            Tempo = currentTempo,
        };
        APIClientSingleton.Instance.CreateExerciseResult(req, (r) =>
        {

        }, (e) => { });
    }

    /// <summary>
    /// Method for finishing song
    /// </summary>
    /// <param name="songId"></param>
    /// <param name="result"></param>
    public void FinishedSong(string songId, AnnotationResult result)
    {
        CreateSongResultRequest req = new CreateSongResultRequest
        {
            AnnotationResult = result,
            SongId = songId
        };
        // The best score is updated locally only after the server accepts the result.
        APIClientSingleton.Instance.CreateSongResult(req,
            (r) =>
            {
                ExercisesHandlerSingleton.Instance.SaveScoreLocallyForAnnotation(result.OverallScore, result.AnnotationId);
            },
            (e) => { });
    }

    /// <summary>
    /// Load Exercises
    /// </summary>
    /// <param name="completed">Method when completed</param>
    /// <param name="resultRange">Range of the last result</param>
    /// <param name="isSuccess">Was the last result a success</param>
    public void LoadExercises(Action<ExerciseInfo[]> completed, AnnotationRange resultRange, bool isSuccess)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        var exercisesList = new List<ExerciseInfo>();

        APIClientSingleton.Instance.FindRecommendedExercises(
            req: new FindRecommendedExercisesRequest { },
            completed: (r) =>
            {
                Dictionary<string, bool> annotationIdsFound = new Dictionary<string, bool>();
                List<string> annotationIds = new List<string>();
                // The recommendation response is only counted for the log; the exercise itself
                // comes from NextExercise.
                PrivariaLogger.Log("Got exercises: " + r.Exercises.Count + " took: " + sw.ElapsedMilliseconds + "ms");
                Exercise exercise = APIClientSingleton.Instance.NextExercise(resultRange, isSuccess);
                AnnotationRange annotationRange = null;
                // An exercise without a task has no range and ends in the annotation-not-found
                // branch below.
                if (exercise.Task != null)
                {
                    annotationRange = exercise.Task.AnnotationRange;
                }
                // Only an annotation that is not cached is requested; otherwise the batch request
                // is sent with no ids and the cached one is used.
                if (annotationRange != null && !annotations.ContainsKey(annotationRange.AnnotationId))
                {
                    string id = annotationRange.AnnotationId;
                    if (!annotationIdsFound.ContainsKey(id)) { annotationIds.Add(id); }
                    annotationIdsFound[id] = true;
                }
                BatchGetAnnotationsRequest req = new BatchGetAnnotationsRequest();
                req.AnnotationIds.Add(annotationIds);
                APIClientSingleton.Instance.BatchGetAnnotation(req,
                    (resp) =>
                    {
                        foreach (AnnotationResponse annotationResponse in resp.Results)
                        {
                            if (annotationResponse.Annotation != null)
                            {
                                // Caches each returned annotation by id for later loads.
                                annotations[annotationResponse.Annotation.Id] = annotationResponse.Annotation;
                            }
                        }
                        // On a missing annotation callers receive the previous active exercises, as
                        // on a failed request.
                        if (annotationRange == null || !annotations.ContainsKey(annotationRange.AnnotationId))
                        {
                            PrivariaLogger.Log("ERR!!! annotation not found.");
                            completed(activeExercises);
                            return;
                        }
                        Annotation annotation = annotations[exercise.Task.AnnotationRange.AnnotationId];
                        AnnotationRange range = exercise.Task.AnnotationRange;
                        // This check skips the exercise when the cached value is null, leaving the
                        // list empty.
                        if (annotation != null && range != null)
                        {
                            SongInfo songInfo = new SongInfo(annotation, range, currentSong);
                            exercisesList.Add(new ExerciseInfo(id: exercise.Id, songInfo: songInfo, description: exercise.Description, type: "play", exercise: exercise));
                        }
                        // The active set holds at most this one exercise, and the field is written
                        // directly so currentExercise and scores survive.
                        _activeExercises = exercisesList.ToArray();
                        completed(_activeExercises);
                    },
                    (e) => { PrivariaLogger.Log(e); completed(activeExercises); });

            },
            failure: (e) =>
            {
                PrivariaLogger.Log("Got Error: " + e.ToString());
                // Callers receive the previous active exercises, as on the other failure paths.
                completed(activeExercises);
            });
    }

    /// <summary>
    /// Get next exercise
    /// </summary>
    /// <param name="completed">Completed method</param>
    /// <param name="resultRange">Range of the last result</param>
    /// <param name="isSuccess">Was the last result a success</param>
    public void GetNextExercise(Action<ExerciseInfo> completed, AnnotationRange resultRange, bool isSuccess)
    {
        LoadExercises((ei) =>
        {
            ExerciseInfo ret = null;
            // Takes the first exercise, or null when the array is empty or missing.
            foreach (ExerciseInfo exerciseInfo in ei ?? new ExerciseInfo[0])
            {
                ret = exerciseInfo;
                break;
            }
            completed(ret);
        }, resultRange, isSuccess);
    }

    /// <summary>
    /// Get current exercise
    /// </summary>
    /// <param name="completed">Method completed</param>
    /// <param name="resultRange">Range of the last result</param>
    /// <param name="isSuccess">Was the last result a success</param>
    public void GetCurrentExercise(Action completed, AnnotationRange resultRange, bool isSuccess)
    {
        // The returned exercise is not used; the current one is chosen from activeExercises, index
        // 1 when there are two or more, otherwise index 0, and left unchanged when the array is
        // null or empty.
        GetNextExercise((e) =>
        {
            if (activeExercises != null && activeExercises.Length > 1)
            {
                currentExercise = activeExercises[1];
            }
            else if (activeExercises != null && activeExercises.Length != 0)
            {
                currentExercise = activeExercises[0];
            }
            completed();
        }, resultRange, isSuccess);
    }
    /// <summary>
    /// Play current exercise
    /// </summary>
    public void PlayCurrentExercise()
    {
        PlayExercise(currentExercise);
    }
    /// <summary>
    /// Play next exercise
    /// </summary>
    /// <param name="completed">Method completed with boolean if success</param>
    public void PlayNextExercise(Action<bool> completed, AnnotationRange resultRange, bool isSuccess)
    {
        GetNextExercise((e) =>
        {
            if (completed != null)
            {
                // Reports true when either a current exercise exists or a new one was returned;
                // PlayExercise(null) then falls back to the current exercise.
                completed(currentExercise != null || e != null);
            }
            PlayExercise(e);
        }, resultRange, isSuccess);
    }
    /// <summary>
    /// Play previous exercise
    /// </summary>
    public void PlayPreviousExercise()
    {
        if (hasPreviousExercise)
        {
            // Pops the most recent exercise and makes it current.
            int i = previousExercises.Count - 1;
            currentExercise = previousExercises[i];
            previousExercises.RemoveAt(i);
            PlayCurrentExercise();
        }
    }

    /// <summary>
    /// Play an exercise
    /// </summary>
    /// <param name="info">Exercise info</param>
    public void PlayExercise(ExerciseInfo info)
    {
        // A null argument replays the current exercise; with neither, nothing happens.
        if (info == null)
        {
            if (currentExercise != null)
            {
                info = currentExercise;
            }
            else
            {
                return;
            }
        }
        else
        {
            currentExercise = info;
        }

        if (info.type == "play")
        {
            if (currentExercise.exercise != null &&
                currentExercise.exercise.Task != null)
            {
                // Tempo is set only in normal mode: the exercise's own tempo if positive,
                // otherwise the remembered tempo for its tag when it has an annotation range, and
                // never below 20.
                if (currentExercise.exercise.Task.Mode == ExerciseTaskSongMode.NoteInspector)
                {
                    GameInfo.gameMode = GameMode.NoteInspector;
                }
                else
                {
                    GameInfo.gameMode = GameMode.Normal;
                    if (currentExercise.exercise.Tempo > 0)
                    {
                        currentTempo = currentExercise.exercise.Tempo;
                        PrivariaLogger.Log("TEMPO: " + currentTempo);
                    }
                    else if (currentExercise.exercise.Task.AnnotationRange != null &&
                        exerciseTempos.ContainsKey(currentExercise.exercise.Tag))
                    {
                        currentTempo = exerciseTempos[currentExercise.exercise.Tag];
                    }
                    if (currentTempo < 20)
                    {
                        currentTempo = 20;
                    }
                }
            }
            PrivariaLogger.Log("play");
            // Practice mode and the chosen song are set in GameInfo before the Game scene loads.
            GameInfo.selectedSong = info.songInfo;
            GameInfo.selectedSong.selectedAnnotation = info.songInfo.selectedAnnotation;
            GameInfo.isPracticeMode = true;
            PrivariaSceneManager.LoadScene(PrivariaScene.Game);
            return;
        }
        // Chord exercises always use the first annotation of their song and open the Training
        // scene.
        if (info.type == "chords")
        {
            GameInfo.selectedSong = info.songInfo;
            GameInfo.selectedSong.selectedAnnotation = info.songInfo.song.Annotations[0];
            PrivariaSceneManager.LoadScene(PrivariaScene.Training);
        }
    }
}
