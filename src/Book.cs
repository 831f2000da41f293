/*
 * A book menu with three parts: pages that flip one at a time, a gallery of movies that can be
 * locked or unlocked, and a list that shows five achievements at a time. Awake reads each movie's
 * lock flag into a parallel list, sets up the first view, and uses Invoke to run Load after 0.5s
 * and AchievementCheck after 0.6s. Load merges saved and older account files into that list, then
 * sets the loaded flag. After that, Update checks the unlock rules every frame and saves any
 * change. The movie's locked flag and the matching entry in movieStates are kept in step by hand,
 * and Save rebuilds the list from the movies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class Book : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so the last Book to wake is the one the static allMoviesUnlocked reads.
    /// </summary>
    public static Book instance;

    AudioSource audioSource;

    public GameObject book;
    /// <summary>
    /// ArrowCheck uses index 1 for a left or up arrow at the start of its range and 0 otherwise,
    /// and index 3 for a right or down arrow at the end and 2 otherwise.
    /// </summary>
    public Sprite[] arrows = new Sprite[4];
    public GameObject[] pages;
    public int activePage;
    public GameObject audioTracks;

    public Image lockImage;
    public Image movieLeftArrow;
    public Image movieRightArrow;
    public Image achievmentUpArrow;
    public Image achievmentDownArrow;
    public Button pageLeftArrow;
    public Button pageRightArrow;
    public Text currentMovie;
    /// <summary>
    /// Index 0 is shown for an unlocked movie and index 1 for a locked one.
    /// </summary>
    public Sprite[] lockStates = new Sprite[2];
    public List<MovieData> movies = new List<MovieData>();
    /// <summary>
    /// Holds one entry per movie, where true means locked. UnlockMovie and Save work from these
    /// indices, and Load can replace the whole list with the saved one.
    /// </summary>
    List<bool> movieStates = new List<bool>();
    /// <summary>
    /// Set only at the end of Load, so the unlock rules in Update cannot change or save lock states
    /// before the saved ones have been merged in.
    /// </summary>
    bool loaded;

    public AudioClip defaultClip;
    public AudioClip errorClip;

    /// <summary>
    /// Index into movies; NextMovie and PreviousMovie keep it between 0 and movies.Count - 1.
    /// </summary>
    public int activeMovie;

    [Space(10)]
    public Image focusedAchievementIcon;
    public Text focusedAchievementName;
    public Text focusedAchievementDescription;
    public Image focusedAchievementLock;
    public Sprite lockedLock;
    public Sprite unlockedLock;
    [Space(10)]
    public List<InGameAchievementData> achievements = new List<InGameAchievementData>();

    /// <summary>
    /// The first index of the five-wide window into allAchievements, kept between 0 and Length - 5.
    /// For example, with 12 achievements the largest value is 7, which shows entries 7 to 11.
    /// </summary>
    public int activeAchievement;

    /// <summary>
    /// False when no Book exists. With an empty movie list there is nothing locked, so the result
    /// is true.
    /// </summary>
    public static bool allMoviesUnlocked
    {
        get
        {
            return Book.instance != null
                && !Book.instance.moviesLocked;
        }
    }

    bool moviesLocked
    {
        get
        {
            // Null entries are skipped, so they never count as locked.
            foreach(MovieData data in movies)
            {
                if(data != null
                    && data.locked)
                {
                    return true;
                }
            }
            return false;
        }
    }

    void Awake()
    {
        Book.instance = this;

        movieStates.Clear();
        foreach (MovieData movie in movies)
        {
            if (movie != null)
            {
                movieStates.Add(movie.locked);
            }
        }
        // Needs achievements to hold at least one entry.
        this.FocusAchievement(this.achievements[0]);

        this.audioSource = base.GetComponent<AudioSource>();
        this.MovieCheck();
        this.PageCheck();
        // Invoke calls the methods by name after the delay, so Load runs first and the five
        // achievement slots are filled a tenth of a second later.
        base.Invoke("Load", 0.5f);
        base.Invoke("AchievementCheck", 0.6f);

        // The exit action is shared through InputManager, so OnDestroy removes this handler to
        // stop a destroyed Book from being called.
        InputManager.System.Actions.Exit.performed += OnExitInputDown;
    }

    protected void OnDestroy()
    {
        InputManager.System.Actions.Exit.performed -= OnExitInputDown;
    }

    protected virtual void OnExitInputDown(InputAction.CallbackContext obj)
    {
        // While a video is visible the exit input leaves the book open.
        if (this.book.activeSelf && !VideoManager.isVisible)
        {
            this.BookActive(false);
        }
    }


    void Update()
    {
        // Sets the flag again every frame while no movie is locked. It is never cleared here.
        if(Book.allMoviesUnlocked)
        {
            StatsAndAchievements.getInstance.gotAllEndings = true;
        }

        // Turns the audio tracks back on once no video is visible, even if something else turned
        // them off.
        if (!VideoManager.isVisible && !this.audioTracks.activeSelf)
        {
            this.audioTracks.SetActive(true);
        }

        // MoviesLockedCheck indexes movies 0 to 4, so it runs only after Load has brought
        // movieStates up to date.
        if (this.loaded)
        {
            MoviesLockedCheck();
        }
        // Runs every frame so the shown movie, lock icon and title follow any change to
        // activeMovie or a lock flag.
        this.MovieCheck();
    }

    public void FocusAchievement(InGameAchievementData achievement)
    {
        // Each field is looked up again by the achievement's id. The lock sprite depends on
        // whether that achievement is Achieved.
        this.focusedAchievementIcon.sprite = StatsAndAchievements.GetAchievement(achievement.id).GetIcon();
        this.focusedAchievementName.text = StatsAndAchievements.GetAchievement(achievement.id).name;
        this.focusedAchievementDescription.text = StatsAndAchievements.GetAchievement(achievement.id).description;
        if (StatsAndAchievements.GetAchievement(achievement.id).Achieved) 
        { 
            this.focusedAchievementLock.sprite = this.unlockedLock; 
        }
        else 
        {
            this.focusedAchievementLock.sprite = this.lockedLock; 
        }
    }

    void MovieCheck()
    {
        // Only the movie at activeMovie is switched on and all the others are switched off.
        // SetActive is called only when the state differs, which keeps the per-frame call cheap.
        for (int i = 0; i < this.movies.Count; i++)
        {
            if (i == this.activeMovie)
            {
                if (!this.movies[i].gameObject.activeSelf)
                {
                    this.movies[i].gameObject.SetActive(true);
                }
                
                if (this.movies[i].locked == false)
                {
                    this.lockImage.sprite = this.lockStates[0];
                }
                else
                {
                    this.lockImage.sprite = this.lockStates[1];
                }

                // The title shown is the movie GameObject's name.
                this.currentMovie.text = this.movies[i].gameObject.name;
            }
            else if (this.movies[i].gameObject.activeSelf)
            {
                this.movies[i].gameObject.SetActive(false);
            }
        }

        this.ArrowCheck();
    }

    public void NextMovie()
    {
        // At the last movie the index stays the same and the error click plays instead.
        if(this.activeMovie < this.movies.Count- 1) 
        { 
            this.activeMovie++;
            this.ClickAudio(true);
        }
        else
        {
            this.ClickAudio(false);
        }
        
        this.MovieCheck();
    }

    public void PreviousMovie()
    {
        if(this.activeMovie > 0) 
        { 
            this.activeMovie--;
            this.ClickAudio(true);
        }
        else
        {
            this.ClickAudio(false);
        }
        
        this.MovieCheck();
    }

    public void NextAchievement()
    {
        // The upper bound of Length - 5 keeps all five slots inside the array. For example, with
        // 10 achievements the window stops at 5 and shows entries 5 to 9.
        if (this.activeAchievement < StatsAndAchievements.getInstance.allAchievements.Length - 5)
        {
            this.activeAchievement++;
            this.ClickAudio(true);
        }
        else 
        {
            this.ClickAudio(false);
        }

        this.AchievementCheck();
    }

    public void PreviousAchievement()
    {
        if (this.activeAchievement > 0)
        {
            this.activeAchievement--;
            this.ClickAudio(true);
        }
        else
        {
            this.ClickAudio(false);
        }

        this.AchievementCheck();
    }

    public void NextPage()
    {
        if(this.activePage < this.pages.Length - 1) 
        { 
            this.activePage++;
            this.ClickAudio(true);
        }
        else
        {
            this.ClickAudio(false);
        }
        
        this.PageCheck();
    }

    public void PreviousPage()
    {
        if(this.activePage > 0) 
        { 
            this.activePage--;
            this.ClickAudio(true);
        }
        else
        {
            this.ClickAudio(false);
        }
        
        this.PageCheck();
    }

    /// <summary>
    /// Movie and achievement arrows only swap sprites at the ends of their ranges, while the page
    /// arrow buttons become non-interactable there.
    /// </summary>
    void ArrowCheck()
    {
        if (this.activeMovie == 0) { this.movieLeftArrow.sprite = this.arrows[1]; }
        else { this.movieLeftArrow.sprite = this.arrows[0]; }
        if (this.activeMovie == this.movies.Count - 1) { this.movieRightArrow.sprite = this.arrows[3]; }
        else { this.movieRightArrow.sprite = this.arrows[2]; }

        if (this.activeAchievement == 0) { this.achievmentUpArrow.sprite = this.arrows[1]; }
        else { this.achievmentUpArrow.sprite = this.arrows[0]; }
        // Uses the same Length - 5 limit as NextAchievement, so the down arrow shows its end
        // sprite exactly when scrolling further down would fail.
        if (this.activeAchievement == StatsAndAchievements.getInstance.allAchievements.Length - 5) 
        { 
            this.achievmentDownArrow.sprite = this.arrows[3]; 
        }
        else { this.achievmentDownArrow.sprite = this.arrows[2]; }

        if (this.activePage == 0) { this.pageLeftArrow.interactable = false; }
        else { this.pageLeftArrow.interactable = true; }
        if (this.activePage == this.pages.Length - 1) { this.pageRightArrow.interactable = false; }
        else { this.pageRightArrow.interactable = true; }
    }

    void AchievementCheck()
    {
        // Each pass writes slot k from allAchievements[activeAchievement + k] for k from 0 to 4,
        // so allAchievements needs at least five entries.
        foreach (InGameAchievementData ach in this.achievements)
        {
            this.achievements[0].SetData(StatsAndAchievements.getInstance.allAchievements[this.activeAchievement].Achieved,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement].GetIcon(),
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement].name,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement].identification);
            this.achievements[1].SetData(StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 1].Achieved,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 1].GetIcon(),
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 1].name,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 1].identification);
            this.achievements[2].SetData(StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 2].Achieved,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 2].GetIcon(),
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 2].name,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 2].identification);
            this.achievements[3].SetData(StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 3].Achieved,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 3].GetIcon(),
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 3].name,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 3].identification);
            this.achievements[4].SetData(StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 4].Achieved,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 4].GetIcon(),
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 4].name,
                                         StatsAndAchievements.getInstance.allAchievements[this.activeAchievement + 4].identification);
        }
        this.ArrowCheck();
    }

    void PageCheck()
    {
        // Every page except activePage is switched off, so only one page is visible at a time.
        for (int i = 0; i < this.pages.Length; i++)
        {
            if (i == this.activePage)
            {
                this.pages[i].SetActive(true);
            }
            else
            {
                this.pages[i].SetActive(false);
            }
        }
        this.ArrowCheck();
    }

    public void ClickAudio(bool worked)
    {
        if(!worked)
        {
            // Setting the clip before Play restarts the source, which cuts off any click that is
            // still playing.
            this.audioSource.clip = this.errorClip;
        }
        else
        {
            this.audioSource.clip = this.defaultClip;
        }

        this.audioSource.Play();
    }

    public void BookActive(bool active)
    {
        if (this.book.activeSelf != active) { this.book.SetActive(active); }
        // Closing the book writes the current lock states to disk.
        if(!active)
        {
            this.Save();
        }
        this.ClickAudio(true);
    }

    public void AudioTracksActive(bool active)
    {
        if (this.audioTracks.activeSelf != active) { this.audioTracks.SetActive(active); }
    }

    void MoviesLockedCheck()
    {
        // Each movie index has its own condition: 4 for EscapePlan or escapedIsland, 3 for RockOn
        // or capturedFlorpGeneral, 2 for Persuasion or madeDealWithFlorpGeneral, and 1 for
        // HelmetOfVictory or killedGeneral. Movie 0 unlocks once any achievement is unlocked.
        // Because UnlockMovie acts only on a movie that is still locked, calling this every frame
        // saves only when something changes.
        if(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.EscapePlan)
            || StatsAndAchievements.getInstance.escapedIsland)
        {
            this.UnlockMovie(4);
        }
        if (StatsAndAchievements.AchievementUnlocked(InGameAchievementID.RockOn)
            || StatsAndAchievements.getInstance.capturedFlorpGeneral)
        {
            this.UnlockMovie(3);
        }
        if (StatsAndAchievements.AchievementUnlocked(InGameAchievementID.Persuasion)
            || StatsAndAchievements.getInstance.madeDealWithFlorpGeneral)
        {
            this.UnlockMovie(2);
        }
        if (StatsAndAchievements.AchievementUnlocked(InGameAchievementID.HelmetOfVictory)
            || StatsAndAchievements.getInstance.killedGeneral)
        {
            this.UnlockMovie(1);
        }
        if(StatsAndAchievements.AnyAchievementUnlocked())
        {
            this.UnlockMovie(0);
        }
    }

    public void Load()
    {
        // The saved list replaces movieStates as a whole, including its length.
        if (SData.ExistsRoot("UnlockedMovies.secure"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder(typeof(MovieSaveData), typeof(List<bool>));
            FileStream file = SData.OpenRoot("UnlockedMovies.secure");
            MovieSaveData data = (MovieSaveData)bf.Deserialize(file);
            file.Close();
            this.movieStates = data.movieStates;
        }

        for (int i = 1; i < 4; i++)       //Checks previous save files with movies unlocks from past updates
        {
            if (File.Exists(SData.SpecificAccountDataPath(i) + "UnlockedMovies.secure"))
            {
                var pastBinaryFormatter = new BinaryFormatter();
                pastBinaryFormatter.Binder = new SaveDataBinder(typeof(MovieSaveData), typeof(List<bool>));
                FileStream pastFile = File.Open(SData.SpecificAccountDataPath(i) + "UnlockedMovies.secure", FileMode.Open);
                MovieSaveData pastSettings = (MovieSaveData)pastBinaryFormatter.Deserialize(pastFile);
                pastFile.Close();
                // Here a true entry in the older file's movieLocked list unlocks that movie.
                // Deleting the file afterwards means each older file is merged only once.
                for (int j = 0; j < pastSettings.movieLocked.Count; j++)
                {
                    if (pastSettings.movieLocked[j])
                    {
                        this.movieStates[j] = false;
                    }
                }
                File.Delete(SData.SpecificAccountDataPath(i) + "UnlockedMovies.secure");
            }
        }

        // Copies by the index of the saved list. If that list is shorter, the remaining movies
        // keep the locked flags they were given in the Inspector.
        for (int i = 0; i < this.movieStates.Count; i++)
        {
            this.movies[i].locked = this.movieStates[i];
        }

        for (int i = 1; i < 4; i++)
        {
            if (File.Exists(SData.SpecificAccountDataPath(i) + "Data.secure"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new StatsAndAchievements.SaveDataBinder();
                FileStream file = File.Open(SData.SpecificAccountDataPath(i) + "Data.secure", FileMode.Open);
                GameDataSave data = (GameDataSave)bf.Deserialize(file);
                file.Close();
                // The older Data.secure file only has to exist to unlock movie 0. Movie 1 also
                // needs its STEAMkilledGeneral flag.
                this.UnlockMovie(0);
                if (data.STEAMkilledGeneral) { this.UnlockMovie(1); }
            }
        }

        // Runs the unlock rules once straight away, then saves so the merged state is written to
        // the root file even when nothing new was unlocked.
        this.loaded = true;
        this.MovieCheck();
        this.MoviesLockedCheck();
        this.Save();
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = SData.CreateRoot("UnlockedMovies.secure");
        MovieSaveData data = new MovieSaveData();
        // The list is rebuilt from each movie's locked flag, so the flags on the movies decide
        // what is written. The saved data holds a reference to this same list.
        this.movieStates.Clear();
        foreach (MovieData movie in this.movies)
        {
            if (movie != null)
            {
                this.movieStates.Add(movie.locked);
            }
        }
        data.movieStates = this.movieStates;
        bf.Serialize(file, data);
        file.Close();
    }

    /// <summary>
    /// Locks every movie but does not save. Once loaded, Update runs MoviesLockedCheck, so any
    /// movie whose condition still holds unlocks again on the next frame and is saved then.
    /// </summary>
    public void Default()
    {
        foreach (MovieData movie in this.movies)
        {
            if (movie != null)
            {
                movie.locked = true;
            }

        }
        for (int i = 0; i < this.movieStates.Count; i++)
        {
            this.movieStates[i] = true;
        }
        this.MovieCheck();
    }

    /// <summary>
    /// Does nothing when the movie is already unlocked. This is what stops the per-frame checks
    /// from saving again and again.
    /// </summary>
    void UnlockMovie(int movie)
    {
        if (this.movieStates[movie]) 
        { 
            this.movieStates[movie] = false;
            this.movies[movie].locked = false;
            this.MovieCheck();
            this.Save();
        }
    }

    /// <summary>
    /// Unlocks each listed index without checking it first, then refreshes the view and saves once
    /// after all of them.
    /// </summary>
    void UnlockMovie(int[] movies)
    {
        foreach (int movie in movies)
        {
            this.movieStates[movie] = false;
            this.movies[movie].locked = false;
        }
        this.MovieCheck();
        this.Save();
    }

    public void PlayMovie(int id)
    {
        // Passes the movie id straight to VideoManager.PlayVideo with its second argument set to
        // true.
        VideoManager.PlayVideo(id, true);
    }

}
