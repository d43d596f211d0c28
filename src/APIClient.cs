/*
 * Serves song, annotation, goal and exercise requests from three protobuf catalogs that are loaded
 * once at construction, answering through completed and failure callbacks and keeping user
 * progress in PlayerPrefs string keys (a_sc_id:, a_ce_id:, e_r_id:, e_r_t_id:, e_r_t_t:).
 * CreateExerciseResult writes passing results and tempos, which FindRecommendedExercises and
 * SwitchToToolTipIfNeeded later read to pick the next exercise and its tempo. AddScore keeps
 * per-note scores for each annotation, cached in memory and saved per annotation. NextExercise
 * turns those scores into a practice range inside one rehearsal of the goal annotation, with a
 * tempo and tooltip dependencies that can replace it. NextExercise carries prevAnnotation,
 * prevRehearsal, rehearsalFailures and prevCompleteds between calls, so it expects one call per
 * finished attempt, in order.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;
using System.Linq;
using UnityEngine;
using Random = System.Random;

using Song = Privaria.Gateway.V1.Song;
using Annotation = Privaria.Gateway.V1.Annotation;
using Rehearsal = Privaria.Annotation.V1.Rehearsal;

/// <summary>
/// All catalogs, note scores and traversal state live in instance fields, so separate instances
/// share only what they write to PlayerPrefs and the note-score store.
/// </summary>
public class APIClient
{
    private string host = null;
    private Channel ch = null;
    private DefaultCallInvoker invoker;

    private Privaria.Gateway.V1.ClientTrackingEvents.ClientTrackingEventsClient    clientTrackingEventsClient = null;
    private Privaria.Gateway.V1.Songs.SongsClient                                  songsClient = null;
    private Privaria.Gateway.V1.Annotations.AnnotationsClient                      annotationsClient = null;
    private Privaria.Gateway.V1.Exercises.ExercisesClient                          exercisesClient = null;
    private Privaria.Gateway.V1.Accounts.AccountsClient                            accountsClient = null;
    private Privaria.Gateway.V1.Users.UsersClient                                  usersClient = null;
    private Privaria.Gateway.V1.ExerciseResults.ExerciseResultsClient              exerciseResultsClient = null;
    private Privaria.Gateway.V1.SongResults.SongResultsClient                      songResultsClient = null;

    private JsonParser jp = new JsonParser(new JsonParser.Settings(100));

    /// <summary>
    /// Reads the three catalog files synchronously. All three WWW requests start first, then the
    /// constructor spins on isDone for each in turn, so the calling thread is held until every file
    /// has finished, and only then are they parsed. The static path fields are already initialized
    /// when this runs.
    /// </summary>
    public APIClient(string host, int port)
    {
        var www1 = new WWW(allAnnotationsPath);
        var www2 = new WWW(listSongsResponsePath);
        var www3 = new WWW(findRecommendedExercisesPath);
        while (!www1.isDone) { }
        while (!www2.isDone) { }
        while (!www3.isDone) { }
        // ParseFrom reads the raw bytes as binary protobuf messages and throws
        // InvalidProtocolBufferException on malformed data, which then escapes the constructor.
        allAnnotations = Privaria.Gateway.V1.AnnotationList.Parser.ParseFrom(www1.bytes);
        listSongsResponse = Privaria.Gateway.V1.ListSongsResponse.Parser.ParseFrom(www2.bytes);
        findRecommendedExercisesResponse = Privaria.Gateway.V1.FindRecommendedExercisesResponse.Parser.ParseFrom(www3.bytes);

        // tip id - dependency id
        string[] linksForward = {
            "exercise.one_note_e",
            "exercise.fretnumber_fretcolor",
            "exercise.fretfinger1",
            "exercise.fretfinger2",
            "exercise.one_note_playline",
            "exercise.three_notes_pause_mode",
            "exercise.three_notes_tempo",
            "exercise.chord",
            "exercise.chord_area",
            "exercise.hammer_on",
            "exercise.long_note",
            "exercise.axial_vibrato",
            "exercise.pull_off",
            "exercise.slide_up",
            "exercise.slide_down"
        };
        // Each tooltip exercise is linked to its plectrum twin in both directions, so a result for
        // either id in CreateExerciseResult also updates the other. Dictionary.Add throws on a
        // repeated key, so every entry in the array must be distinct.
        foreach (var item in linksForward)
        {
            linkedTooltipExercises.Add(item, item + "_plectrum");
            linkedTooltipExercises.Add(item + "_plectrum", item);
        }

        // Registers which tutorial annotations suit which minimum skill level and right-hand
        // style. GetTutorialSongAnnotations matches these ids exactly against annotation ids in
        // the songs catalog, and an id registered twice would throw from Dictionary.Add.
        addTutorialAnnotationInfo("song.9.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.10.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.49.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.50.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.57.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.58.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.1.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.24.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.25.annotation.0", TutorialInfo.TutorialSkillLevel.NeverPlayed, TutorialInfo.TutorialGuitarStyle.Plectrum);

        addTutorialAnnotationInfo("song.11.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.12.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.15.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.16.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.17.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.18.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.19.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.20.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.34.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.61.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.62.annotation.0", TutorialInfo.TutorialSkillLevel.Beginner, TutorialInfo.TutorialGuitarStyle.Plectrum);

        addTutorialAnnotationInfo("song.13.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.14.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.21.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.22.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.23.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.35.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.36.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.67.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.68.annotation.0", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.70.annotation.0 plectrum", TutorialInfo.TutorialSkillLevel.Intermediate, TutorialInfo.TutorialGuitarStyle.Plectrum);

        addTutorialAnnotationInfo("song.26.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.27.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.28.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.29.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.30.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.31.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.32.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.33.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
        addTutorialAnnotationInfo("song.5.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.6.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Fingerstyle);
        addTutorialAnnotationInfo("song.69.annotation.0", TutorialInfo.TutorialSkillLevel.Pro, TutorialInfo.TutorialGuitarStyle.Plectrum);
    }

    /// <summary>
    /// Stores one TutorialAnnotationInfo keyed by its annotation id. The constructor is the only
    /// caller here, so the table is fixed once construction ends.
    /// </summary>
    private void addTutorialAnnotationInfo(string annotationId, TutorialInfo.TutorialSkillLevel skillLevel, TutorialInfo.TutorialGuitarStyle style)
    {
        var inf = new TutorialAnnotationInfo();
        inf.annotationId = annotationId;
        inf.skillLevel = skillLevel;
        inf.style = style;
        tutorialAnnotationInfos.Add(annotationId, inf);
    }

    /// <summary>
    /// Returns the stored A/B group, drawing and persisting one on first use so the device keeps
    /// its group across sessions. Only an empty stored value triggers a draw; any other stored text
    /// is returned as it is.
    /// </summary>
    public String GetABGroup()
    {
        var pref = PrivariaPlayerPrefs.GetABGroup();
        if (pref.Equals(""))
        {
            // Next(0, 2) yields 0 or 1, giving each group an even chance; the seed is the current
            // tick count cast to int.
            int randomNumber = new Random((int)DateTime.Now.Ticks).Next(0, 2);
            if (randomNumber == 0)
            {
                pref = "a";
            }
            else
            {
                pref = "b";
            }
            PrivariaPlayerPrefs.SetABGroup(pref);
        }
        return pref;
    }
    /// <summary>
    /// Stores the enum name, for example Plectrum, which GetPreferredRightHandStyle compares as a
    /// string.
    /// </summary>
    public void SetPreferredRightHandStyle(TutorialInfo.TutorialGuitarStyle style)
    {       
        PrivariaPlayerPrefs.SetPreferredRightHandStyle(style.ToString());
    }
    /// <summary>
    /// Any stored value other than the exact name Plectrum, including an unset one, reads back as
    /// Fingerstyle.
    /// </summary>
    public TutorialInfo.TutorialGuitarStyle GetPreferredRightHandStyle()
    {
        var pref = PrivariaPlayerPrefs.GetPreferredRightHandStyle();
        if (pref.Equals(TutorialInfo.TutorialGuitarStyle.Plectrum.ToString()))
        {
            return TutorialInfo.TutorialGuitarStyle.Plectrum;
        }
        return TutorialInfo.TutorialGuitarStyle.Fingerstyle;
    }
    /// <summary>
    /// Stores the numeric value of the level rather than its name, and GetUserSkillLevel parses
    /// that number back.
    /// </summary>
    public void SetUserSkillLevel(TutorialInfo.TutorialSkillLevel level)
    {
        PrivariaPlayerPrefs.SetUserSkillLevel(((int)level).ToString());
    }

    /// <summary>
    /// A missing or non-numeric stored value parses to -1 through getIntFromString and is cast to
    /// the enum as -1. That value compares below any level stored as a non-negative number.
    /// </summary>
    public TutorialInfo.TutorialSkillLevel GetUserSkillLevel()
    {
        var pref = PrivariaPlayerPrefs.GetUserSkillLevel();
        int level = getIntFromString(pref);
        return (TutorialInfo.TutorialSkillLevel)level;
    }

    /// <summary>
    /// Collects, in catalog order, every song annotation registered as a tutorial whose required
    /// skill level is at or below the user's level and whose style equals the preferred right-hand
    /// style. The preferences are re-read from storage inside the loop rather than cached. The
    /// array is empty when nothing qualifies.
    /// </summary>
    public SongAnnotation[] GetTutorialSongAnnotations() {
        List<SongAnnotation> res = new List<SongAnnotation>();
        foreach (var song in listSongsResponse.Songs)
        {
            foreach (var annotation in song.Annotations) {
                if (tutorialAnnotationInfos.ContainsKey(annotation.Id))
                {
                    if (GetUserSkillLevel() >= tutorialAnnotationInfos[annotation.Id].skillLevel)
                    {
                        if (GetPreferredRightHandStyle() == tutorialAnnotationInfos[annotation.Id].style)
                        {
                            res.Add(new SongAnnotation(song.Id, annotation.Id));
                        }
                    }
                }
            }
        }
        return res.ToArray();
    }

    /// <summary>
    /// Picks the first annotation of the first song in catalog order. An empty song list, or a
    /// first song without annotations, makes the indexer throw.
    /// </summary>
    public SongAnnotation SelectSongForTutorial()
    {
        return new SongAnnotation(listSongsResponse.Songs[0].Id, listSongsResponse.Songs[0].Annotations[0].Id);
    }

    public void NOP()
    {

    }

    /// <summary>
    /// Sent as the authorization header by GetCallOptions. It stays empty until SetAccount finds a
    /// stored token or an account-creation reply arrives.
    /// </summary>
    private string authToken = "";

    // account
    private void SetAccount()
    {
        // Reuses a stored access token when one exists. Otherwise it asks the accounts service to
        // create an account and keeps the returned token both in authToken and in storage.
        string at = PrivariaPlayerPrefs.GetAccessToken();
        // Only whether a token exists is logged, never the token itself.
        PrivariaLogger.Log("at: " + (at != "" ? "present" : "none"));
        if (at != "")
        {
            authToken = at;
            return;
        }

        // Each creation request carries a fresh eight-character request id from GenerateRequestID.
        var req = accountsClient.CreateAccountAsync(new Privaria.Gateway.V1.CreateAccountRequest
        {
            RequestId = GenerateRequestID()
        });
        // The reply is handled asynchronously through Do, so authToken is still empty when
        // SetAccount returns. On failure only a log line is written and nothing is stored, so a
        // later call starts another creation.
        Do(req.ResponseAsync, delegate (Privaria.Gateway.V1.CreateAccountResponse r) {
            PrivariaLogger.Log("Created account");
            authToken = r.Auth.Token;
            PrivariaPlayerPrefs.SetAccessToken(authToken); 
        }, delegate (Exception e) {
            PrivariaLogger.Log("Failed create account: " + e);
        });
    }

    /// <summary>
    /// Builds an id by drawing each of eight characters independently from the 62 letters and
    /// digits, which gives 62^8 possible ids.
    /// </summary>
    private static string GenerateRequestID()
    {
        var chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        var stringChars = new char[8];
        var random = new Random();

        for (int i = 0; i < stringChars.Length; i++)
        {
            stringChars[i] = chars[random.Next(chars.Length)];
        }

        return new String(stringChars);
    }

    /// <summary>
    /// Builds per-call gRPC metadata with the current token, the app version and the OS family. The
    /// token is read when the options are built, so options built before SetAccount's reply carry
    /// an empty token.
    /// </summary>
    private CallOptions GetCallOptions()
    {
        var md = new Metadata();
        md.Add("authorization", authToken);
        md.Add("app-version",DeviceInfo.appVersion);
        md.Add("os-family",DeviceInfo.osFamily.ToString());
        return new CallOptions(md);
    }

    /// <summary>
    /// Answers from the in-memory annotation catalog: for each requested id, in request order,
    /// every catalog annotation with that id is cloned into the response. Unknown ids add nothing,
    /// and a repeated id adds its annotation again. completed runs synchronously before the method
    /// returns.
    /// </summary>
    public void BatchGetAnnotation(Privaria.Gateway.V1.BatchGetAnnotationsRequest req, Action<Privaria.Gateway.V1.BatchGetAnnotationsResponse> completed, Action<Exception> failure)
    {
        Privaria.Gateway.V1.BatchGetAnnotationsResponse response = new Privaria.Gateway.V1.BatchGetAnnotationsResponse
        {
        };
        if (req.AnnotationIds.Count > 0)
        {
            foreach (var annotationId in req.AnnotationIds)
            {
                foreach (var ann in allAnnotations.Values)
                {
                    if (ann.Id == annotationId)
                    {
                        // Cloning keeps callers from changing the shared catalog loaded by the
                        // constructor.
                        response.Results.Add(new Privaria.Gateway.V1.AnnotationResponse
                        {
                            Annotation = ann.Clone()
                        });
                    }
                }
            }
        }
        completed.Invoke(response);
    }

    /// <summary>
    /// The three catalogs are parsed once by the constructor and shared by every lookup. Methods
    /// that hand data out clone it first, and AddUserDataToSong edits only such clones.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationList allAnnotations = null;
    private Privaria.Gateway.V1.ListSongsResponse listSongsResponse = null;
    private Privaria.Gateway.V1.FindRecommendedExercisesResponse findRecommendedExercisesResponse = null;

    /// <summary>
    /// Localizes the song's display name and artist, then overlays on each annotation the user's
    /// stored best score (a_sc_id:) and completed-exercise count (a_ce_id:). The song passed in is
    /// changed in place and also returned, so callers pass a clone.
    /// </summary>
    private Privaria.Gateway.V1.Song AddUserDataToSong(Privaria.Gateway.V1.Song song)
    {
        song.DisplayName = GetLocaleText(song.LocaleDisplayNames, song.DisplayName);
        song.Artist = GetLocaleText(song.LocaleArtists, song.Artist);
        for (int i = 0; i < song.Annotations.Count; i += 1)
        {
            // Missing or unparsable values come back as -1 and are raised to 0.
            var userScore = getIntFromString(PlayerPrefs.GetString("a_sc_id:" + song.Annotations[i].Id));
            if (userScore < 0)
            {
                userScore = 0;
            }
            var userCompleted = getIntFromString(PlayerPrefs.GetString("a_ce_id:" + song.Annotations[i].Id));
            if (userCompleted < 0)
            {
                userCompleted = 0;
            }
            // The completed count is capped at the annotation's exercise total. Example: a stored
            // 7 with a total of 5 is shown as 5.
            if (userCompleted > song.Annotations[i].UserExerciseProgress.Total)
            {
                userCompleted = song.Annotations[i].UserExerciseProgress.Total;
            }
            song.Annotations[i].UserBestOverallScore = userScore;
            song.Annotations[i].UserExerciseProgress.Completed = userCompleted;
            // The inline annotation's display name is localized with the same locale rule as the
            // song fields.
            song.Annotations[i].Inline.DisplayName = GetLocaleText(song.Annotations[i].Inline.LocaleDisplayNames, song.Annotations[i].Inline.DisplayName);
        }
        return song;
    }

    /// <summary>
    /// Finds the first catalog song with the requested id, clones it and passes it to completed
    /// with user data applied. When no song matches, failure receives an exception and completed is
    /// not called.
    /// </summary>
    public void GetSong(Privaria.Gateway.V1.GetSongRequest req, Action<Privaria.Gateway.V1.Song> completed, Action<Exception> failure)
    {
        Privaria.Gateway.V1.Song response = null;
        foreach (var song in listSongsResponse.Songs)
        {
            if (req.SongId == song.Id)
            {
                response = song.Clone();
                break;
            }
        }
        if (response == null)
        {
            failure.Invoke(new Exception("song not found found"));
            return;
        }

        completed.Invoke(AddUserDataToSong(response));
    }

    public void SetUserGoal(Privaria.Gateway.V1.SetUserGoalRequest req, Action<Privaria.Gateway.V1.UserGoal> completed, Action<Exception> failure)
    {
        // The goal is saved as two separate keys, which GetUserGoal, FindRecommendedExercises and
        // NextExercise read back.
        PrivariaPlayerPrefs.SetGoalAnnotationId(req.AnnotationId);
        PrivariaPlayerPrefs.SetGoalSongId(req.SongId);
        // completed echoes the requested ids without checking that the song or annotation exists.
        completed.Invoke(new Privaria.Gateway.V1.UserGoal
        {
            SongId = req.SongId,
            AnnotationId = req.AnnotationId
        });
    }

    /// <summary>
    /// Returns the stored goal annotation id; GetUserGoal treats an empty value as no goal.
    /// </summary>
    public string GetUserGoalAnnotationID() {
        return PrivariaPlayerPrefs.GetGoalAnnotationId();
    }

    /// <summary>
    /// A goal counts as set only when the stored annotation id is non-empty. The song id is
    /// returned as stored, even if it is empty. With no goal, failure receives an exception.
    /// </summary>
    public void GetUserGoal(Privaria.Gateway.V1.GetUserGoalRequest req, Action<Privaria.Gateway.V1.UserGoal> completed, Action<Exception> failure)
    {
        string goalAnnotationId = PrivariaPlayerPrefs.GetGoalAnnotationId();
        string goalSongID = PrivariaPlayerPrefs.GetGoalSongId();
        Privaria.Gateway.V1.UserGoal response = null;
        if (goalAnnotationId != "")
        {
            response = new Privaria.Gateway.V1.UserGoal
            {
                SongId = goalSongID,
                AnnotationId = goalAnnotationId
            };
        }

        if (response == null)
        {
            failure.Invoke(new Exception("user goal not found found"));
            return;
        }

        completed.Invoke(response);
    }

    /// <summary>
    /// Parses a stored string as an int. Null, empty, non-numeric or out-of-range text gives -1, so
    /// -1 marks "unset" for every progress value read through here, and a stored "-1" cannot be
    /// told apart from unset.
    /// </summary>
    int getIntFromString(string val)
    {
        int res = 0;
        if (!int.TryParse(val, out res))
        {
            res = -1;
        };
        return res;
    }

    /// <summary>
    /// Walks the exercise's dependency ids in order and returns a clone of the first dependency
    /// found in the catalog whose stored result (e_r_id:) is below 95, localized. That tooltip then
    /// replaces the exercise, and dependencies missing from the catalog are skipped. When every
    /// dependency found has 95 or more, e is returned unchanged. Example: a dependency never played
    /// reads as -1 and is chosen.
    /// </summary>
    Privaria.Gateway.V1.Exercise SwitchToToolTipIfNeeded(Privaria.Gateway.V1.Exercise e) {
        foreach (var item in e.Task.ExerciseDependencyIds)
        {
            foreach (var ex in findRecommendedExercisesResponse.Exercises)
            {
                if (ex.Id == item)
                {
                    var newex = ex.Clone();
                    var itemFingerstyleScore = getIntFromString(PlayerPrefs.GetString("e_r_id:" + item));
                    if (itemFingerstyleScore < 95)
                    {
                        // A tooltip exercise always runs at tempo 100, whatever tempos are stored.
                        newex.Tempo = 100;
                        newex.Task.Text = GetLocaleText(newex.Task.LocaleTexts, newex.Task.Text);
                        newex.Description = GetLocaleText(newex.LocaleDescriptions, newex.Description);
                        return newex;
                    }
                }
            }
        }
        return e;
    }

    /// <summary>
    /// Returns the text of the first entry whose locale equals the preferred language's locale
    /// identifier, else defaultText. The comparison is exact, so a code that differs in case or
    /// region does not match.
    /// </summary>
    private string GetLocaleText(RepeatedField<Privaria.PrivariaTypes.V1.LocaleText> lts, string defaultText)
    {
        foreach (var localeDisplayName in lts)
        {
            if (localeDisplayName.Locale.Equals(LocalizationManager.Instance.LocaleIdentifierForPreferredLanguage()))
            {
                return localeDisplayName.Text;
            }
        }
        return defaultText;
    }

    /// <summary>
    /// Chooses at most one exercise for the stored goal annotation and sets its tempo from stored
    /// progress. The first matching exercise not yet scored above 94 is used; if every match is
    /// above 94, the last one is repeated a little faster. An unpassed tooltip dependency may then
    /// replace the pick. The response is empty when no exercise targets the goal annotation.
    /// </summary>
    public void FindRecommendedExercises(Privaria.Gateway.V1.FindRecommendedExercisesRequest req, Action<Privaria.Gateway.V1.FindRecommendedExercisesResponse> completed, Action<Exception> failure)
    {
        var goalAnnotationId = PrivariaPlayerPrefs.GetGoalAnnotationId();

        Privaria.Gateway.V1.FindRecommendedExercisesResponse response = new Privaria.Gateway.V1.FindRecommendedExercisesResponse
        {
        };

        Privaria.Gateway.V1.Exercise responseExercise = null;
        Privaria.Gateway.V1.Exercise fallbackExercise = null;
        int fallbackTempo = 50;

        foreach (var ex in findRecommendedExercisesResponse.Exercises)
        {
            // Exercises without a task, or whose range targets another annotation, are ignored.
            // With no goal stored, the id compared against is empty.
            if (ex.Task == null || ex.Task.AnnotationRange.AnnotationId != goalAnnotationId)
            {
                continue;
            }
            var exercise = ex.Clone();
            // Three stored values drive the tempo: the best result for this exercise, the tempo
            // saved with it, and the tempo saved for its tag, which every exercise sharing the tag
            // also reads. Each is -1 when unset.
            var userFingerstyleScore = getIntFromString(PlayerPrefs.GetString("e_r_id:" + exercise.Id));
            var userFingerstyleTempo = getIntFromString(PlayerPrefs.GetString("e_r_t_id:" + exercise.Id));
            int userFingerstyleTag = getIntFromString(PlayerPrefs.GetString("e_r_t_t:" + exercise.Tag));

            // The fallback is overwritten for every matching exercise, so after the loop it is the
            // last one examined. Its stored tempo is raised to at least 30.
            fallbackExercise = exercise;
            fallbackTempo = userFingerstyleTempo < 30 ? 30 : userFingerstyleTempo;

            // A score of 94 or less, including unset (-1), means the exercise still needs
            // practice, and that exercise ends the search.
            if (userFingerstyleScore <= 94)
            {
                int exT = userFingerstyleTag > userFingerstyleTempo ? userFingerstyleTag : userFingerstyleTempo;
                if (userFingerstyleScore > 0)
                {
                    // The tempo is the higher of the exercise's stored tempo and its tag's tempo,
                    // plus 3, capped at 100. Anything below 30 becomes exactly 30. Example: stored
                    // 50, tag 62 gives 65.
                    exercise.Tempo = exT < 30 ? 30 : exT + 3;
                    if (exercise.Tempo > 100)
                    {
                        exercise.Tempo = 100;
                    }
                    responseExercise = exercise;
                    break;
                }
                else
                {
                    // With no score above 0, the exercise starts at 30 unless it has child tags.
                    if (exercise.ChildTags == null || exercise.ChildTags.Count == 0)
                    {
                        exercise.Tempo = 30;
                        responseExercise = exercise;
                        break;
                    }
                    bool hasChilds = false;
                    int minChildTempo = 100;
                    // The tempo follows the slowest child tag, and an unset child tag reads as -1.
                    foreach (var childTag in exercise.ChildTags)
                    {
                        hasChilds = true;
                        int childTagTempo = getIntFromString(PlayerPrefs.GetString("e_r_t_t:" + childTag));
                        if (minChildTempo > childTagTempo)
                        {
                            minChildTempo = childTagTempo;
                        }
                    }
                    if (!hasChilds)
                    {
                        minChildTempo = 30;
                    }
                    // Example: child tags at 70 and 55 give 55 + 3 = 58. Children at 70 and unset
                    // give -1, which falls below 30 and yields exactly 30.
                    exercise.Tempo = minChildTempo < 30 ? 30 : minChildTempo + 3;
                    if (exercise.Tempo > 100)
                    {
                        exercise.Tempo = 100;
                    }
                    responseExercise = exercise;
                    break;
                }
            }
        }
        // Every matching exercise scored above 94, so the last one repeats at its floored stored
        // tempo plus 3, capped at 100. Example: a stored 98 gives 100; an unset tempo reads -1, is
        // floored to 30 and gives 33.
        if (responseExercise == null && fallbackExercise != null)
        {
            responseExercise = fallbackExercise;
            responseExercise.Tempo = fallbackTempo + 3;
            if (responseExercise.Tempo > 100)
            {
                responseExercise.Tempo = 100;
            }
        }
        if (responseExercise != null)
        {
            // May replace the chosen exercise with a tooltip dependency that is not yet passed;
            // see SwitchToToolTipIfNeeded.
            responseExercise = SwitchToToolTipIfNeeded(responseExercise);
            responseExercise.Task.Text = GetLocaleText(responseExercise.Task.LocaleTexts, responseExercise.Task.Text);
            responseExercise.Description = GetLocaleText(responseExercise.LocaleDescriptions, responseExercise.Description);
            response.Exercises.Add(responseExercise);
        }
        completed.Invoke(response);
    }

    /// <summary>
    /// Returns every catalog song in order, each cloned and overlaid with the user's scores and
    /// localized names, so the shared catalog is not modified.
    /// </summary>
    public void ListSongs(Privaria.Gateway.V1.ListSongsRequest req, Action<Privaria.Gateway.V1.ListSongsResponse> completed, Action<Exception> failure)
    {
        Privaria.Gateway.V1.ListSongsResponse response = new Privaria.Gateway.V1.ListSongsResponse
        {
        };

        foreach (var item in listSongsResponse.Songs)
        {
            response.Songs.Add(AddUserDataToSong(item.Clone()));
        }
        completed.Invoke(response);
    }

    /// <summary>
    /// Maps each tooltip exercise id to its _plectrum twin and each twin back to it; filled by the
    /// constructor.
    /// </summary>
    Dictionary<string, string> linkedTooltipExercises = new Dictionary<string, string>();

    /// <summary>
    /// Records a pass, meaning a result of 94 or more, for the exercise and its fingerstyle or
    /// plectrum twin listed in linkedTooltipExercises. Results below 94 are not stored.
    /// </summary>
    public void CreateExerciseResult(Privaria.Gateway.V1.CreateExerciseResultRequest req, Action<Privaria.Gateway.V1.ExerciseResult> completed, Action<Exception> failure)
    {
        // The result is recorded under the reported exercise and, when it has one, its linked
        // twin, so progress carries over between right-hand styles.
        List<string> exIds = new List<string>();
        exIds.Add(req.ExerciseId);
        if (linkedTooltipExercises.ContainsKey(req.ExerciseId))
        {
            exIds.Add(linkedTooltipExercises[req.ExerciseId]);
        }

        bool tooltipReported = false;
        // Iterates the catalog rather than exIds, so an id that is not in the exercise catalog
        // records nothing.
        foreach (var ex in findRecommendedExercisesResponse.Exercises)
        {
            if (!exIds.Contains(ex.Id))
            {
                continue;
            }
            var userFingerstyleScore = getIntFromString(PlayerPrefs.GetString("e_r_id:" + ex.Id));
            var userFingerstyleTempo = getIntFromString(PlayerPrefs.GetString("e_r_t_id:" + ex.Id));
            // The tag tempo is shared by every exercise with the same tag.
            var userFingerstyleTag = getIntFromString(PlayerPrefs.GetString("e_r_t_t:" + ex.Tag));
            if (req.Result >= 94)
            {
                // The analytics event fires at most once per call, even when both twins are
                // updated. Its name is the annotation id with annotation. replaced by tooltip_.
                if (req.AnnotationResult.AnnotationId.StartsWith("annotation.") 
                    && !tooltipReported)
                {
                    tooltipReported = true;
                    PrivariaFirebase.LogEvent(req.AnnotationResult.AnnotationId.Replace("annotation.", "tooltip_"));
                }
                // The stored tempo is the higher of the played tempo and the tag's stored tempo,
                // so a pass at a lower tempo never lowers the tag tempo. Example: played at 70
                // with a tag tempo of 80 stores 80 for both the exercise and the tag.
                int expectedTempo = req.Tempo > userFingerstyleTag ? req.Tempo : userFingerstyleTag;
                int cmpInt = getIntFromString(UnityEngine.PlayerPrefs.GetString("a_ce_id:" + req.AnnotationResult.AnnotationId));
                if (cmpInt < 0)
                {
                    cmpInt = 0;
                }
                // The completed count for the annotation rises only for exercises not yet passed
                // at 94, so replaying a passed exercise adds nothing.
                if (userFingerstyleScore < 94)
                {
                    cmpInt += 1;
                    PlayerPrefs.SetString("a_ce_id:" + req.AnnotationResult.AnnotationId, cmpInt.ToString());
                }
                // The latest passing result replaces the stored result even when it is lower than
                // before.
                PlayerPrefs.SetString("e_r_id:" + ex.Id, req.Result.ToString());
                PlayerPrefs.SetString("e_r_t_id:" + ex.Id, expectedTempo.ToString());
                PlayerPrefs.SetString("e_r_t_t:" + ex.Tag, expectedTempo.ToString());
            }
        }
        // Completes synchronously with an empty ExerciseResult.
        completed.Invoke(new Privaria.Gateway.V1.ExerciseResult
        {
        });
    }

    /// <summary>
    /// Completes with an empty SongResult and stores nothing. The best score under a_sc_id: is
    /// written by AddScore.
    /// </summary>
    public void CreateSongResult(Privaria.Gateway.V1.CreateSongResultRequest req, Action<Privaria.Gateway.V1.SongResult> completed, Action<Exception> failure)
    {
        int cmpInt = getIntFromString(UnityEngine.PlayerPrefs.GetString("a_sc_id:" + req.AnnotationResult.AnnotationId));
        completed.Invoke(new Privaria.Gateway.V1.SongResult
        {
        });
    }

    /// <summary>
    /// Attaches a continuation to task. When the task faulted, the continuation passes its
    /// AggregateException to failure; otherwise it passes the result to completed. Through
    /// TaskAwaiter, the continuation resumes on the captured synchronization context when one
    /// exists. With debugIdentifier set, the start and finish are logged with timestamps.
    /// </summary>
    public static void Do<T>(Task<T> task, Action<T> completed, Action<Exception> failure, string debugIdentifier = null)
    {
        if (debugIdentifier != null)
        {
            PrivariaLogger.Log(GetTimestamp(DateTime.Now) + " Start task: " + debugIdentifier);
        }
        task.GetAwaiter().OnCompleted(delegate
        {
            if (debugIdentifier != null)
            {
                PrivariaLogger.Log(GetTimestamp(DateTime.Now) + " Finished task: " + debugIdentifier + ". Status: " + (task.IsFaulted ? "Failed" : "Successfull"));
            }
            if (task.IsFaulted)
            {
                failure(task.Exception);
            }
            else
            {
                completed(task.Result);
            }
        });
    }

    /// <summary>
    /// Formats the time of day with ten-thousandths of a second inside literal brackets, for
    /// example [14:03:07-1234].
    /// </summary>
    private static string GetTimestamp(DateTime value)
    {
        return value.ToString("[HH:mm:ss-ffff]");
    }

    /// <summary>
    /// Upper bound on how many failed end points nextTraverse remembers.
    /// </summary>
    private static int prevCompletedMaxLen = 4;

    /// <summary>
    /// Failed ranges in arrival order, oldest first. nextTraverse drops the oldest once more than
    /// prevCompletedMaxLen are held.
    /// </summary>
    private List<Privaria.Gateway.V1.AnnotationRange> prevCompleteds = new List<Privaria.Gateway.V1.AnnotationRange>();

    /// <summary>
    /// Compares the end position (rehearsal, measure, play event) of two ranges; the annotation id
    /// is not compared.
    /// </summary>
    private bool endsAtSameIndex(Privaria.Gateway.V1.AnnotationRange a, Privaria.Gateway.V1.AnnotationRange b)
    {
        return a.R2 == b.R2 && a.M2 == b.M2 && a.P2 == b.P2;
    }

    /// <summary>
    /// Compares the start position (rehearsal, measure, play event) of two ranges.
    /// </summary>
    private bool startsAtSameIndex(Privaria.Gateway.V1.AnnotationRange a, Privaria.Gateway.V1.AnnotationRange b)
    {
        return a.R1 == b.R1 && a.M1 == b.M1 && a.P1 == b.P1;
    }

    /// <summary>
    /// Gives the range from the last play event with a fresh note before completed's end, up to
    /// that end.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange getRangeStartingFromJustBeforeEndIndex(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange completed)
    {
        return getRangeStartingNearIndexByOffset(rehearsal, completed, 1);
    }

    /// <summary>
    /// Offset 2 steps back to the second-to-last fresh event before the end, then snaps to the
    /// first fresh event of that measure.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange getRangeStartingFromNearEndIndex(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange completed)
    {
        return getRangeStartingNearIndexByOffset(rehearsal, completed, 2);
    }

    /// <summary>
    /// Offset 5 steps further back, again snapping to the first fresh event of that measure.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange getRangeStartingFromFurtherEndIndex(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange completed)
    {
        return getRangeStartingNearIndexByOffset(rehearsal, completed, 5);
    }

    /// <summary>
    /// Returns a range over the whole rehearsal. It starts at measure 0, event 0, and ends at the
    /// last voice-0 play event holding at least one fresh note, meaning a note not named as the tie
    /// or glissando target of an earlier note. Callers set R1 and R2. If no event has a fresh note,
    /// the end stays at 0, 0.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange getCompleteRangeForRehearsal(Rehearsal rehearsal)
    {
        Privaria.Gateway.V1.AnnotationRange response = new Privaria.Gateway.V1.AnnotationRange
        {
            R1 = 0,
            R2 = 0,
            M1 = 0,
            P1 = 0
        };

        // Holds note ids named by earlier notes' Tie or Glissando. A note whose id is here
        // continues an earlier sound and does not count as fresh. Add throws if two notes name the
        // same target.
        Dictionary<string, bool> concatRes = new Dictionary<string, bool>();

        for (int mi = 0; mi < rehearsal.Measures.Count; mi += 1)
        {
            var m = rehearsal.Measures[mi];
            // Only the first voice of each measure is read; a measure without voices makes the
            // indexer throw.
            for (int pi = 0; pi < m.Voices[0].PlayEvents.Count; pi += 1)
            {
                bool noTies = false;

                foreach (var item in m.Voices[0].PlayEvents[pi].Notes)
                {
                    if (!concatRes.ContainsKey(item.Id))
                    {
                        noTies = true;
                    }
                    if (item.Tie != null)
                    {
                        concatRes.Add(item.Tie.Id, true);
                    }
                    if (item.Glissando != null)
                    {
                        concatRes.Add(item.Glissando.Id, true);
                    }
                }
                // noTies is set when the event has any fresh note, so the end keeps moving to the
                // latest such event.
                if (noTies)
                {
                    response.M2 = mi;
                    response.P2 = pi;
                }
            }
        }
        return response;
    }

    /// <summary>
    /// Lists a candidate range for every play event with a fresh note, from the rehearsal start up
    /// to but excluding completed's end. Each candidate starts at its event and ends at completed's
    /// end, and the method picks the one offset places from the last. completed's own start is
    /// ignored here, so candidates can begin before it; nextTraverse clamps that on failure.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange getRangeStartingNearIndexByOffset(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange completed, int offset)
    {
        List<Privaria.Gateway.V1.AnnotationRange> concatRes = new List<Privaria.Gateway.V1.AnnotationRange>();
        List<int> concatResMeasureIndexes = new List<int>();
        bool isEnded = false;
        Dictionary<string, bool> concatRestiesGlissandos = new Dictionary<string, bool>();
        for (int mi = 0; mi < rehearsal.Measures.Count; mi += 1)
        {
            if (isEnded)
            {
                break;
            }
            var m = rehearsal.Measures[mi];
            for (int pi = 0; pi < m.Voices[0].PlayEvents.Count; pi += 1)
            {
                // Scanning stops at completed's end event, which is never a candidate. If that
                // position is never reached, every event is scanned.
                if (mi == completed.M2 && pi == completed.P2)
                {
                    isEnded = true;
                    break;
                }
                bool isResponse = false;

                foreach (var item in m.Voices[0].PlayEvents[pi].Notes)
                {
                    if (!concatRestiesGlissandos.ContainsKey(item.Id))
                    {
                        isResponse = true;
                    }
                    if (item.Tie != null)
                    {
                        concatRestiesGlissandos.Add(item.Tie.Id, true);
                    }
                    if (item.Glissando != null)
                    {
                        concatRestiesGlissandos.Add(item.Glissando.Id, true);
                    }
                }

                // Each candidate keeps completed's rehearsal bounds and end, so only the start
                // moves.
                if (isResponse)
                {
                    Privaria.Gateway.V1.AnnotationRange gateAnnotationRange = new Privaria.Gateway.V1.AnnotationRange
                    {
                        R1 = completed.R1,
                        R2 = completed.R2,
                        M1 = mi,
                        M2 = completed.M2,
                        P1 = pi,
                        P2 = completed.P2
                    };
                    concatRes.Add(gateAnnotationRange);
                    concatResMeasureIndexes.Add(mi);
                }
            }
        }
        // No fresh event lies before the end, for example when completed ends at 0, 0, so a clone
        // of completed is returned.
        if (concatRes.Count == 0)
        {
            // rehearsal end
            return completed.Clone();
        }

        // Counts back from the end and is floored at the first candidate. Example: 3 candidates
        // with offset 5 give index 0.
        int index = concatRes.Count - offset;
        if (index < 0)
        {
            index = 0;
        }
        // Offset 1 returns the exact event; larger offsets snap back to the start of that measure.
        if (offset == 1)
        {
            return concatRes[index];
        }

        Privaria.Gateway.V1.AnnotationRange res = concatRes[index];
        var firstMeasureIndex = concatResMeasureIndexes[index];
        // Walks back while the candidate lies in the same measure, so the start becomes the first
        // fresh event of that measure. Example: candidates in measures 0, 1, 1, 2, 2, 2 with
        // offset 2 give index 4, then move back to index 3, the first candidate in measure 2.
        for (int i = index - 1; i >= 0; i--)
        {
            if (firstMeasureIndex != concatResMeasureIndexes[i])
            {
                break;
            }
            res = concatRes[i];
        }
        return res;
    }

    /// <summary>
    /// Static paths, set before any instance exists and read by the constructor.
    /// </summary>
    private static string allAnnotationsPath = GameInfo.GetSongsListPath() + "/allAnnotations.pbdata";
    private static string listSongsResponsePath = GameInfo.GetSongsListPath() + "/listSongs2.pbdata";
    private static string findRecommendedExercisesPath = GameInfo.GetSongsListPath() + "/allExercises.pbdata";


    /// <summary>
    /// Merges one play's per-note scores into the annotation's stored note scores, saves them, and
    /// raises the stored best annotation score when the recomputed score is higher. Soft mode
    /// ignores values at or below 0.5 and averages instead of overwriting. Scores are first loaded
    /// from storage if this annotation has none in memory.
    /// </summary>
    public void AddScore(string annotationId, Dictionary<string, float> score, bool soft = false)
    {
        LoadAnnotationScoresIfEmpty(annotationId);

        // The decayed copy replaces the map before the new scores apply, so this play's values are
        // not decayed.
        DictionaryOfStringAndFloat updatedNoteScores = new DictionaryOfStringAndFloat();

        foreach (KeyValuePair<string, float> entry in annotationNoteScores[annotationId])
        {
            // Every stored score decays before new results apply. The factor is 1 - 0.001 per note
            // in this play, capped at 1% in the scale step, but the threshold test uses a 0.7%
            // cap. Only values still above 0.7 after the test factor are decayed.
            if (entry.Value * (1f - Mathf.Min(0.001f * score.Keys.Count, 0.007f)) > 0.7f)
            {
                // Example: with 20 notes scored, the test factor is 0.993 and the applied factor
                // 0.98. A stored 0.71 tests as 0.705, above 0.7, and becomes 0.6958; a stored 0.70
                // tests as 0.695 and stays as it is.
                updatedNoteScores[entry.Key] = entry.Value * (1f - Mathf.Min(0.001f * score.Keys.Count, 0.01f));
            }
            else
            {
                updatedNoteScores[entry.Key] = entry.Value;
            }
        }
        annotationNoteScores[annotationId] = updatedNoteScores;
        // Only notes present in this play's score map change. A note already stored is
        // overwritten, or averaged in soft mode, and its update count rises.
        foreach (KeyValuePair<string, float> entry in score)
        {
            if (annotationNoteScores[annotationId].ContainsKey(entry.Key))
            {
                bool needsIncrement = false;
                if (soft)
                {
                    if (entry.Value > 0.5)
                    {
                        // Example: a stored 0.8 and a soft value of 0.6 give 0.7.
                        annotationNoteScores[annotationId][entry.Key] = (annotationNoteScores[annotationId][entry.Key] * 1f + entry.Value) / 2f;
                        needsIncrement = true;
                    }
                }
                else
                {
                    annotationNoteScores[annotationId][entry.Key] = entry.Value;


                    needsIncrement = true;
                }
                // The count grows once per applied update, and getNoteScores weights a note by the
                // arctangent of this count.
                if (needsIncrement)
                {
                    if (annotationNoteScoresCount[annotationId].ContainsKey(entry.Key))
                    {
                        annotationNoteScoresCount[annotationId][entry.Key] = annotationNoteScoresCount[annotationId][entry.Key] + 1;
                    }
                    else
                    {
                        annotationNoteScoresCount[annotationId][entry.Key] = 1;
                    }
                }
            }
            else if (!soft || entry.Value > 0.5)
            {
                // A note scored for the first time keeps 95% of its value, so a first 1.0 is
                // stored as 0.95, and its count starts at 1.
                annotationNoteScores[annotationId][entry.Key] = entry.Value * 0.95f;
                annotationNoteScoresCount[annotationId][entry.Key] = 1;
            }
        }
        // Saves the whole map for this annotation under note_scores. plus the annotation id; the
        // update counts are not saved.
        PlayerPrefSerializer.Save("note_scores." + annotationId, annotationNoteScores[annotationId]);



        // update best all time
        foreach (var ann in allAnnotations.Values)
        {
            // Only an annotation present in the catalog gets its best score updated.
            if (ann.Id == annotationId)
            {
                // Recomputes the 0 to 100 score over all rehearsals of the annotation from the
                // updated note scores.
                var newScore = getAnnotationsScore(ann.Inline.Rehearsals.ToArray(), annotationId);
                var cmpInt = getIntFromString(UnityEngine.PlayerPrefs.GetString("a_sc_id:" + annotationId));
                // The best score only rises: an equal or lower score leaves storage untouched. A
                // missing stored value reads as -1, so any score of 0 or more is stored.
                if (newScore <= cmpInt)
                {
                    break;
                }
                UnityEngine.PlayerPrefs.SetString("a_sc_id:" + annotationId, newScore.ToString());
                break;
            }
        }
    }

    /// <summary>
    /// Returns a tempo percentage for the range ar, together with a copy of ar whose end is moved
    /// to where maxPlayEvents play events were counted. Without stored scores for the annotation it
    /// returns 100 and the range unchanged.
    /// </summary>
    private (int, Privaria.Gateway.V1.AnnotationRange) GetTempoForAnnotationRange(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange ar, int maxPlayEvents = 10000000)
    {
        // A working copy whose end may be moved, so the caller's range is never changed.
        Privaria.Gateway.V1.AnnotationRange completeRange = ar.Clone();
        if (!annotationNoteScores.ContainsKey(ar.AnnotationId))
        {
            // its oke - no scores yet usin afault tempo
            return (100, completeRange);
        }

        // affectRate counts play events with fresh notes. concatAffect sums their average note
        // scores but starts from 1, which adds one to the numerator without adding to the count.
        float affectRate = 0;
        float concatAffect = 1;

        int mi = 0;
        int pi = 0;
        int playeventsConcat = 0;
        // Tracks tie and glissando targets seen inside the range only, so a note tied from before
        // the range counts as fresh.
        Dictionary<string, bool> concatRestiesGlissandos = new Dictionary<string, bool>();

        for (mi = 0; mi < rehearsal.Measures.Count; mi += 1)
        {
            for (pi = 0; pi < rehearsal.Measures[mi].Voices[0].PlayEvents.Count; pi += 1)
            {
                // The three nested tests keep events from (M1, P1) through (M2, P2), inclusive at
                // both ends, across measure boundaries.
                if (mi >= ar.M1 && mi <= ar.M2)
                {
                    if (ar.M1 != mi || ar.P1 <= pi)
                    {
                        if (ar.M2 != mi || ar.P2 >= pi)
                        {
                            int cnt = 0;
                            float score = 0f;
                            bool isResponse = false;
                            foreach (var item in rehearsal.Measures[mi].Voices[0].PlayEvents[pi].Notes)
                            {
                                if (!concatRestiesGlissandos.ContainsKey(item.Id))
                                {
                                    cnt += 1;
                                    if (annotationNoteScores[ar.AnnotationId].ContainsKey(item.Id))
                                    {
                                        score += annotationNoteScores[ar.AnnotationId][item.Id];
                                    }
                                    else
                                    {
                                        // A fresh note with no stored score counts as a perfect 1.
                                        score += 1;
                                    }
                                    isResponse = true;
                                }
                                if (item.Tie != null)
                                {
                                    concatRestiesGlissandos.Add(item.Tie.Id, true);
                                }
                                if (item.Glissando != null)
                                {
                                    concatRestiesGlissandos.Add(item.Glissando.Id, true);
                                }
                            }
                            if (isResponse)
                            {
                                affectRate += 1;
                                // Each event contributes the mean of its fresh notes, so a chord
                                // weighs the same as a single note.
                                concatAffect += score / cnt;
                                playeventsConcat += 1;
                            }

                            // Once maxPlayEvents events with fresh notes are counted, scanning
                            // stops and the range end moves to the event that reached the limit.
                            if (playeventsConcat >= maxPlayEvents)
                            {
                                break;
                            }
                            continue;
                        }
                    }
                }
            }
            if (playeventsConcat >= maxPlayEvents)
            {
                completeRange.M2 = mi;
                completeRange.P2 = pi;
                break;
            }
        }
        // No fresh event in range gives the default tempo of 100.
        if (affectRate == 0)
        {
            return (100, completeRange);
        }
        // Example: four events averaging 0.3 each give 105 × (1 + 1.2) / 4 = 57.75, stored as 57.
        // Two events at 0.9 give 105 × 2.8 / 2 = 147, which is capped to 100.
        int res = (int)(105f * concatAffect / affectRate);
        if (res > 100)
        {
            res = 100;
        }
        if (res < 40)
        {
            res = 40;
        }
        return (res, completeRange);
    }

    /// <summary>
    /// Chooses the next practice range after completed was played in the rehearsal whose full range
    /// is completeRange. Reaching the rehearsal's end returns the full range, and a repeated
    /// failure at the same end narrows practice to one event. Any other failure practises the last
    /// few events before the end, never starting earlier than completed did. A success starts
    /// further back and runs to the rehearsal end.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange nextTraverse(Rehearsal rehearsal, Privaria.Gateway.V1.AnnotationRange completed, Privaria.Gateway.V1.AnnotationRange completeRange, bool isSuccess)
    {
        // Ending where the rehearsal ends, whether passed or not, gives the whole rehearsal next.
        if (endsAtSameIndex(completed, completeRange))
        {
            return completeRange.Clone();
        }
        // prevCompleteds holds the end points of the last four failed ranges. A repeated failure at
        // the same end narrows practice to the single event before that end.
        if (!isSuccess)
        {
            foreach (var prevCompleted in prevCompleteds)
            {
                if (endsAtSameIndex(completed, prevCompleted))
                {
                    return getRangeStartingFromJustBeforeEndIndex(rehearsal, completed);
                }
            }
            // Recorded only when no remembered failure ended at the same place, so each end point
            // appears once.
            prevCompleteds.Add(completed);
            if (prevCompleteds.Count > prevCompletedMaxLen)
            {
                prevCompleteds.RemoveAt(0);
            }
        }

        // Offset-2 candidate. On failure it is used after the start clamp below; on success it is
        // replaced.
        Privaria.Gateway.V1.AnnotationRange res = getRangeStartingFromNearEndIndex(rehearsal, completed);
        if (!isSuccess)
        {
            // On failure, the start is pulled forward to completed's start when the candidate
            // begins earlier, so the retry never grows backwards past the failed range.
            if (res.M1 < completed.M1)
            {
                res.M1 = completed.M1;
                res.P1 = completed.P1;
            }
            else if (res.M1 == completed.M1 && res.P1 < completed.P1)
            {
                res.P1 = completed.P1;
            }
        }
        else
        {
            // On success, the range starts up to five fresh events before the end, snapped to its
            // measure start, and extends to the end of the rehearsal, lengthening the practised
            // stretch.
            res = getRangeStartingFromFurtherEndIndex(rehearsal, completed);
            res.R2 = completeRange.R2;
            res.M2 = completeRange.M2;
            res.P2 = completeRange.P2;
        }

        return res;
    }

    /// <summary>
    /// Tutorial requirements for one annotation: the minimum user skill level and the right-hand
    /// style it is meant for.
    /// </summary>
    public class TutorialAnnotationInfo {
        public string annotationId;
        public TutorialInfo.TutorialSkillLevel skillLevel;
        public TutorialInfo.TutorialGuitarStyle style;
    }
    /// <summary>
    /// Filled by the constructor and keyed by annotation id.
    /// </summary>
    private Dictionary<string, TutorialAnnotationInfo> tutorialAnnotationInfos = new Dictionary<string, TutorialAnnotationInfo>();

    /// <summary>
    /// Song id and annotation id pair returned by the tutorial selection methods.
    /// </summary>
    public class SongAnnotation
    {
        public String songId;
        public String annotationId;

        public SongAnnotation(string songId, string annotationId)
        {
            this.songId = songId;
            this.annotationId = annotationId;
        }
    }

    /// <summary>
    /// For each annotation id, the stored score of each note id. LoadAnnotationScoresIfEmpty loads
    /// it lazily and AddScore updates it.
    /// </summary>
    private Dictionary<string, DictionaryOfStringAndFloat> annotationNoteScores = new Dictionary<string, DictionaryOfStringAndFloat>();
    /// <summary>
    /// For each annotation id, how many times each note's score was updated. It is kept only in
    /// memory, reset to 1 per stored note when scores are loaded, and holds the same annotation ids
    /// as annotationNoteScores.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> annotationNoteScoresCount = new Dictionary<string, Dictionary<string, int>>();

    /// <summary>
    /// Returns the index of the rehearsal with the lowest average play-event score from
    /// getNoteScores. Those scores are floored at the arctangent of the rehearsal index: 0 for the
    /// first, about 0.785 for the second, about 1.107 for the third. An untouched first rehearsal
    /// therefore averages 0 and wins. Returns 0 when no rehearsal has a scored event.
    /// </summary>
    private int selectRehearsalForExercise(RepeatedField<Rehearsal> rehearsals, string annotationId)
    {
        // For each rehearsal index, the sum of its event scores and the number of events.
        Dictionary<int, (float, int)> rehearsalScores = new Dictionary<int, (float, int)>();
        var scores = getNoteScores(rehearsals.ToArray(), annotationId);
        foreach (var item in scores)
        {
            (float, int) rhi;
            if (rehearsalScores.ContainsKey(item.ri))
            {
                rhi = rehearsalScores[item.ri];
                rhi.Item1 += item.score;
                rhi.Item2 += 1;
                rehearsalScores[item.ri] = rhi;
            }
            else
            {
                rehearsalScores.Add(item.ri, (item.score, 1));
            }

        }
        int response = 0;
        float minScore = 100000000000;
        foreach (var item in rehearsalScores)
        {
            var v = item.Value.Item1 / item.Value.Item2;
            // The strict comparison keeps the rehearsal met first in enumeration when averages
            // tie.
            if (minScore > v)
            {
                response = item.Key;
                minScore = v;
            }
        }
        return response;
    }

    /// <summary>
    /// prevAnnotation and prevRehearsal remember the goal and rehearsal from the last NextExercise
    /// call; a prevRehearsal of -1 means no rehearsal has been chosen yet.
    /// </summary>
    private string prevAnnotation = "";
    private int prevRehearsal = -1;
    /// <summary>
    /// Running failure count for the current rehearsal, kept between 0 and 16, which slows the
    /// tempo in NextExercise by 2 per failure.
    /// </summary>
    private int rehearsalFailures = 0;
    /// <summary>
    /// Tooltip exercises that getTooltipDependencies adds for every fingerstyle annotation, ahead
    /// of any feature-specific tooltip.
    /// </summary>
    private string[] basicTooltipsFingerstyle = {
        "exercise.one_note_e",
        "exercise.one_note_playline",
        "exercise.three_notes_pause_mode",
        "exercise.three_notes_tempo",
        "exercise.thumb_strings",
        "exercise.index_finger_string",
        "exercise.middle_finger_string",
        "exercise.ring_finger_string",
        "exercise.all_finger_strings_combo",
        "exercise.fretnumber_fretcolor",
        "exercise.fretfinger1",
        "exercise.fretfinger2"
    };
    /// <summary>
    /// Plectrum counterparts, used when the annotation's playstyle is plectrum.
    /// </summary>
    private string[] basicTooltipsPlectrum = {
        "exercise.one_note_e_plectrum",
        "exercise.one_note_playline_plectrum",
        "exercise.three_notes_pause_mode_plectrum",
        "exercise.three_notes_tempo_plectrum",
        "exercise.downstroke_bass_strings_plectrum",
        "exercise.upstroke_treble_strings_plectrum",
        "exercise.alternate_easy_plectrum",
        "exercise.alternate_harder_plectrum",
        "exercise.fretnumber_fretcolor_plectrum",
        "exercise.fretfinger1_plectrum",
        "exercise.fretfinger2_plectrum"
    };

    /// <summary>
    /// Collects the tooltip exercise ids a rehearsal needs: all basic tips for the style, slide
    /// tips when any note has a glissando, and hammer-on and pull-off tips when any note has a
    /// slur. It also adds the chord tip when a play event holds more than one fresh note. The
    /// _plectrum suffix goes on the feature tips when isPlectrum, and the dictionary keeps each id
    /// once.
    /// </summary>
    private string[] getTooltipDependencies(Rehearsal rehearsal, string annotationId, bool isPlectrum)
    {
        Dictionary<String, bool> concatNonTies = new Dictionary<string, bool>();
        Dictionary<string, bool> concatRes = new Dictionary<string, bool>();
        List<NoteScore> allScores = new List<NoteScore>();
        float allScoreScore = 0;

        string tipsPostfix = "";
        string[] basicTips = basicTooltipsFingerstyle;
        if (isPlectrum)
        {
            basicTips = basicTooltipsPlectrum;
            tipsPostfix = "_plectrum";
        }
        foreach (var item in basicTips)
        {
            concatRes[item] = true;
        }

        for (int mi = 0; mi < rehearsal.Measures.Count; mi += 1)
        {
            for (int pi = 0; pi < rehearsal.Measures[mi].Voices[0].PlayEvents.Count; pi += 1)
            {
                int cnt = 0;
                foreach (var item in rehearsal.Measures[mi].Voices[0].PlayEvents[pi].Notes)
                {
                    if (!concatNonTies.ContainsKey(item.Id))
                    {
                        float score = 0;
                        cnt += 1;
                        if (annotationNoteScores.ContainsKey(annotationId) && annotationNoteScores[annotationId].ContainsKey(item.Id))
                        {
                            score = annotationNoteScores[annotationId][item.Id];
                        }
                        allScoreScore += score;
                    }
                    if (item.Tie != null)
                    {
                        concatNonTies.Add(item.Tie.Id, true);
                    }
                    if (item.Glissando != null)
                    {
                        concatRes["exercise.slide_up" + tipsPostfix] = true;
                        concatRes["exercise.slide_down" + tipsPostfix] = true;
                        concatNonTies.Add(item.Glissando.Id, true);
                    }
                    if (item.Slur != null)
                    {
                        concatRes["exercise.pull_off" + tipsPostfix] = true;
                        concatRes["exercise.hammer_on" + tipsPostfix] = true;
                    }
                }
                // cnt counts fresh notes only, so an event whose second note is a tie continuation
                // is not treated as a chord.
                if (cnt > 1)
                {
                    concatRes["exercise.chord" + tipsPostfix] = true;
                }
            }
        }
        // Keys come back in the dictionary's enumeration order, which SwitchToToolTipIfNeeded
        // walks when picking the first unpassed tooltip.
        return concatRes.Keys.ToArray();
    }

    /// <summary>
    /// Averages the stored score of every fresh note across all rehearsals, counting unscored notes
    /// as 0, and returns it on a 0 to 100 scale. Tie and glissando targets are tracked across
    /// rehearsal boundaries.
    /// </summary>
    private int getAnnotationsScore(Rehearsal[] rehearsals, string annotationId)
    {
        Dictionary<string, bool> concatNonTies = new Dictionary<string, bool>();
        List<NoteScore> allScores = new List<NoteScore>();
        float allScoreScore = 0;
        int nonTiesCount = 0;

        for (int ri = 0; ri < rehearsals.Length; ri += 1)
        {
            for (int mi = 0; mi < rehearsals[ri].Measures.Count; mi += 1)
            {
                for (int pi = 0; pi < rehearsals[ri].Measures[mi].Voices[0].PlayEvents.Count; pi += 1)
                {
                    foreach (var item in rehearsals[ri].Measures[mi].Voices[0].PlayEvents[pi].Notes)
                    {
                        if (!concatNonTies.ContainsKey(item.Id))
                        {
                            float score = 0;
                            nonTiesCount += 1;
                            if (annotationNoteScores.ContainsKey(annotationId) && annotationNoteScores[annotationId].ContainsKey(item.Id))
                            {
                                score = annotationNoteScores[annotationId][item.Id];
                            }
                            allScoreScore += score;
                        }
                        if (item.Tie != null)
                        {
                            concatNonTies.Add(item.Tie.Id, true);
                        }
                        if (item.Glissando != null)
                        {
                            concatNonTies.Add(item.Glissando.Id, true);
                        }
                    }
                }
            }
        }

        float avg = allScoreScore / nonTiesCount;
        // An average above 0.995 is bumped to 1.01 so that near-perfect play reports 100 rather
        // than 99. Example: 0.996 gives 100, while 0.99 gives 99.
        if (avg > 0.995)
        {
            avg = 1.01f;
        }
        // The cast truncates, so an average of 0.857 gives 85.
        return Math.Min((int)(100f * avg), 100);
    }

    /// <summary>
    /// Score of one play event and its position (rehearsal, measure, play event), produced by
    /// getNoteScores.
    /// </summary>
    public class NoteScore
    {
        public String id;
        public float score;
        private Privaria.Annotation.V1.Note note;
        public int ri;
        public int mi;
        public int pi;
    }

    /// <summary>
    /// Returns one NoteScore per play event that has a fresh note, in rehearsal, measure and event
    /// order. A note's value is its stored score times (atan(update count) + 1), so repeated
    /// updates weigh more; unscored notes count 0. Each event takes the mean of its fresh notes,
    /// floored at the arctangent of the rehearsal index.
    /// </summary>
    private NoteScore[] getNoteScores(Rehearsal[] rehearsals, string annotationId)
    {
        Dictionary<string, bool> concatTies = new Dictionary<string, bool>();
        List<NoteScore> allScores = new List<NoteScore>();
        for (int ri = 0; ri < rehearsals.Length; ri += 1)
        {
            double averageBaseScore = 0;
            float rehearsalCount = 0;
            for (int mi = 0; mi < rehearsals[ri].Measures.Count; mi += 1)
            {
                float averageBaseScoreM = 0;
                float playeventsDoneCount = 0;
                for (int pi = 0; pi < rehearsals[ri].Measures[mi].Voices[0].PlayEvents.Count; pi += 1)
                {
                    int cnt = 0;
                    float score = 0;
                    foreach (var item in rehearsals[ri].Measures[mi].Voices[0].PlayEvents[pi].Notes)
                    {
                        if (!concatTies.ContainsKey(item.Id))
                        {
                            float noteScore = 0;
                            cnt += 1;
                            if (annotationNoteScores.ContainsKey(annotationId) && annotationNoteScores[annotationId].ContainsKey(item.Id))
                            {
                                // Example: a note stored at 0.9 after one update gives 0.9 × (atan
                                // 1 + 1) ≈ 1.607.
                                noteScore = annotationNoteScores[annotationId][item.Id] * (Mathf.Atan(annotationNoteScoresCount[annotationId][item.Id]) + 1);
                            }
                            score += noteScore;
                        }
                        if (item.Tie != null)
                        {
                            concatTies.Add(item.Tie.Id, true);
                        }
                        if (item.Glissando != null)
                        {
                            concatTies.Add(item.Glissando.Id, true);
                        }
                    }
                    if (cnt > 0)
                    {
                        score /= cnt;
                        averageBaseScoreM += score;
                        // Events whose notes are all tie or glissando continuations are left out.
                        // Example: in rehearsal 1, an event averaging 0.5 is stored as atan(1) ≈
                        // 0.785.
                        allScores.Add(new NoteScore
                        {
                            id = "",
                            score = Mathf.Max(Mathf.Atan(ri), score),
                            ri = ri,
                            mi = mi,
                            pi = pi,
                        });
                    }
                    playeventsDoneCount += 1;
                }
                if (playeventsDoneCount > 0)
                {
                    averageBaseScoreM /= playeventsDoneCount;
                    averageBaseScore += averageBaseScoreM;
                }
                else
                {
                    averageBaseScoreM = 1;
                }
                rehearsalCount += 1;
            }
            if (rehearsalCount > 0)
            {
                averageBaseScore /= rehearsalCount;
            }
            else
            {
                // annotations rehearsal couldnt be there
                averageBaseScore = 1;
            }
        }
        return allScores.ToArray();
    }

    /// <summary>
    /// Returns, for each entry, the mean score of a window reaching padding entries before and
    /// after it, shrunk at the edges. A running sum adds the entry entering on the right and drops
    /// the one leaving on the left. Example: scores 1, 2, 3, 4 with padding 1 give 1.5, 2, 3, 3.5.
    /// The first loop reads entries 0 to padding, so peScores must hold more than padding entries.
    /// </summary>
    public float[] centeredMovingAverageScores(NoteScore[] peScores, int padding)
    {
        List<float> r = new List<float>();
        float s = 0;
        int g = 0;
        for (int i = 0; i <= padding; i += 1)
        {
            g += 1;
            s += peScores[i].score;
        }
        r.Add(s / g);
        for (int i = 1; i < peScores.Length; i += 1)
        {
            if ((i - padding - 1) >= 0)
            {
                s -= peScores[i - padding - 1].score;
                g -= 1;
            }
            if ((i + padding) < peScores.Length)
            {
                s += peScores[i + padding].score;
                g += 1;
            }
            r.Add(s / g);
        }
        return r.ToArray();
    }

    /// <summary>
    /// Index of a finished rehearsal and the tempo it was played at.
    /// </summary>
    public class CompletedRehearsal
    {
        public int index;
        public int tempo;
    }

    /// <summary>
    /// Span of rehearsal indices played together, with their tempo.
    /// </summary>
    public class PlayedRehearsalRange
    {
        public int fromIndex;
        public int toIndex;
        public int tempo;
    }

    /// <summary>
    /// Extends a played span by one rehearsal when enough rehearsals are complete. It counts the
    /// run of completed entries whose index equals their position (0, 1, 2, ...) and returns null
    /// when that run is no longer than the played end plus one. Otherwise the result keeps the
    /// played start, ends one later and raises the tempo by 10, to at most 100. Example: played 0
    /// to 2 at 85 with completed 0 to 4 gives 0 to 3 at 95.
    /// </summary>
    private PlayedRehearsalRange getRehearsalRange(CompletedRehearsal[] completedRehearsals, PlayedRehearsalRange playedRange)
    {
        int toIndex = playedRange.fromIndex;
        int fromIndex = playedRange.toIndex + 1;
        int expectedTempo = Math.Min(playedRange.tempo + 10, 100);
        int minRehearsalIndex = 0;
        for (minRehearsalIndex = 0; minRehearsalIndex < completedRehearsals.Length; minRehearsalIndex += 1)
        {
            if (completedRehearsals[minRehearsalIndex].index != minRehearsalIndex)
            {
                break;
            }
        }
        if (minRehearsalIndex <= fromIndex)
        {
            return null;
        }
        return new PlayedRehearsalRange
        {
            fromIndex = toIndex,
            toIndex = fromIndex,
            tempo = expectedTempo
        };
    }

    /// <summary>
    /// Loads stored note scores for the annotation on first use and starts every loaded note's
    /// update count at 1. Later calls leave the in-memory maps alone, so scores changed by AddScore
    /// are not reloaded.
    /// </summary>
    private void LoadAnnotationScoresIfEmpty(string annotationId)
    {
        if (!annotationNoteScores.ContainsKey(annotationId))
        {
            annotationNoteScores[annotationId] = PlayerPrefSerializer.LoadNoteScores("note_scores." + annotationId);
            annotationNoteScoresCount[annotationId] = new Dictionary<string, int>();
            foreach (KeyValuePair<string, float> entry in annotationNoteScores[annotationId])
            {
                annotationNoteScoresCount[annotationId].Add(entry.Key, 1);
            }
        }
    }

    /// <summary>
    /// Builds the next practice exercise for the stored goal annotation from the range just played
    /// (result) and whether it was passed in full (allPassed). It stays in one rehearsal until that
    /// rehearsal is passed end to end, narrows or widens the range through nextTraverse, and sets
    /// the tempo from note scores and recent failures. Tooltip dependencies are attached last, so
    /// an unpassed tooltip can replace the exercise. A null result starts from the whole current
    /// rehearsal.
    /// </summary>
    public Privaria.Gateway.V1.Exercise NextExercise(Privaria.Gateway.V1.AnnotationRange result, bool allPassed)
    {
        string goalAnnotationId = PrivariaPlayerPrefs.GetGoalAnnotationId();
        // A result for an annotation other than the current goal is dropped and counted as not
        // passed.
        if (result != null && goalAnnotationId != result.AnnotationId)
        {
            allPassed = false;
            result = null;
        }

        Privaria.Gateway.V1.Annotation goalAnnotation = null;
        // The goal id must name a catalog annotation; otherwise goalAnnotation stays null and the
        // rehearsal lookups below throw. With several matches, the last one is used.
        foreach (var ann in allAnnotations.Values)
        {
            if (ann.Id == goalAnnotationId)
            {
                goalAnnotation = ann.Clone();
            }
        }

        // A goal change forgets the previous rehearsal, so one is chosen afresh.
        if (prevAnnotation != goalAnnotationId)
        {
            prevRehearsal = -1;
            prevAnnotation = goalAnnotationId;
        }

        LoadAnnotationScoresIfEmpty(goalAnnotationId);

        int rehearsalIndex = prevRehearsal;
        Privaria.Gateway.V1.AnnotationRange completeRange = null;
        // The current rehearsal's full range is needed to tell whether result covered all of it.
        if (rehearsalIndex >= 0)
        {
            completeRange = getCompleteRangeForRehearsal(goalAnnotation.Inline.Rehearsals[rehearsalIndex]);
            completeRange.R1 = rehearsalIndex;
            completeRange.R2 = rehearsalIndex;
        }

        // if completd waas not fully successssfull
        if (completeRange == null || (allPassed && startsAtSameIndex(completeRange, result) && endsAtSameIndex(completeRange, result)))
        {
            // A rehearsal is chosen on the first call for a goal, or when the whole current
            // rehearsal was just passed. The lowest-scored rehearsal wins, which can be the same
            // one again.
            rehearsalIndex = selectRehearsalForExercise(goalAnnotation.Inline.Rehearsals, goalAnnotationId);
        }
        // Entering a different rehearsal resets the failure count and discards result, so practice
        // starts on the whole new rehearsal.
        if (rehearsalIndex != prevRehearsal)
        {
            rehearsalFailures = 0;
            result = null;
            allPassed = false;
        }
        prevRehearsal = rehearsalIndex;
        completeRange = getCompleteRangeForRehearsal(goalAnnotation.Inline.Rehearsals[rehearsalIndex]);
        Privaria.Gateway.V1.AnnotationRange response = null;
        completeRange.R1 = rehearsalIndex;
        completeRange.R2 = rehearsalIndex;
        // Failures count up by 1, to at most 16. A pass, or a failure once the count exceeds 15,
        // lowers it by 5, not below 0. Example: at 16, one more failure gives 11.
        if (result != null)
        {
            if (!allPassed && rehearsalFailures <= 15)
            {
                rehearsalFailures += 1;
            }
            else
            {
                rehearsalFailures -= 5;
                if (rehearsalFailures < 0)
                {
                    rehearsalFailures = 0;
                }
            }

            response = nextTraverse(goalAnnotation.Inline.Rehearsals[rehearsalIndex], result, completeRange, allPassed);
        }
        else
        {
            // return first noteplayevene
            response = completeRange;
        }
        // The rehearsal bounds and annotation id are set on every response, including ranges built
        // from result.
        response.R1 = rehearsalIndex;
        response.R2 = rehearsalIndex;
        response.AnnotationId = goalAnnotationId;

        Privaria.Gateway.V1.Exercise resultExercise = null;
        // Tries play-event limits of 10, 20, 40, up to 640 and keeps the last exercise built. The
        // tempo then normally covers up to 640 fresh events, and the range end moves to wherever
        // that limit was reached. The loop exits early only when the tempo has dropped to 40 and
        // the last attempt was passed or there was no result.
        for (int psz = 10; psz < 1000; psz *= 2)
        {
            var tempo1 = GetTempoForAnnotationRange(goalAnnotation.Inline.Rehearsals[rehearsalIndex], response, psz);
            // Rounds the tempo down to a multiple of 4. Above 60, it then slows by 2 per recorded
            // failure, without going under 60. Example: 93 rounds to 92, and with 5 failures
            // becomes 82.
            tempo1.Item1 = tempo1.Item1 - (tempo1.Item1 % 4);
            if (tempo1.Item1 > 60)
            {
                tempo1.Item1 -= (rehearsalFailures * 2);
                if (tempo1.Item1 < 60)
                {
                    tempo1.Item1 = 60;
                }
            }
            // The task text shows the tempo with an English label when the preferred locale id is
            // exactly en, and with a fixed non-English label otherwise.
            resultExercise = new Privaria.Gateway.V1.Exercise
            {
                Tempo = tempo1.Item1,
                Task = new Privaria.Gateway.V1.ExerciseTask
                {
                    AnnotationRange = tempo1.Item2,
                    Mode = Privaria.Gateway.V1.ExerciseTaskSongMode.NoteInspector,
                    Text = LocalizationManager.Instance.LocaleIdentifierForPreferredLanguage().Equals("en") ? "Current tempo: " + tempo1.Item1.ToString() + "%" : "Текущий темпо: " + tempo1.Item1.ToString() + "%",
                    VideoHref = ""
                }
            };
            // GetTempoForAnnotationRange never returns below 40, and 40 is a multiple of 4, so
            // this test holds only for a raw tempo of 40 to 43.
            if (tempo1.Item1 <= 40 && psz >= 10)
            {
                if (allPassed || result == null)
                {
                    break;
                }
            }
        }

        // deps
        string[] dps = getTooltipDependencies(goalAnnotation.Inline.Rehearsals[rehearsalIndex], goalAnnotationId, goalAnnotation.Inline.Playstyle.Equals("plectrum"));
        // The plectrum tooltip list is used only when Playstyle is exactly plectrum. The ids are
        // added so that SwitchToToolTipIfNeeded can swap in the first tooltip whose stored result
        // is below 95.
        resultExercise.Task.ExerciseDependencyIds.Add(dps);
        return SwitchToToolTipIfNeeded(resultExercise);
    }
}
