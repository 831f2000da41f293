/*
 * Builds the in-game book under the scene's "Interface" object: a root carrying the game's Book
 * component and a window that starts hidden, holding a movies page and an achievements page. Every
 * control is made by BookButton, and most clicks go straight to a Book method. Movie entries and
 * achievement rows are created in order and appended to the book's lists. Fill is called on the
 * root only after every field is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The book on the interface: the Open Book button opens it; a page of the movies (each plays through the
        /// video manager once unlocked) and a page of the achievements, five rows at a time. And the screenshotter.</summary>
        static partial void Book()
        {
            // Needs an active object named Interface already in the scene; otherwise Find gives
            // null and this line throws.
            var canvas = GameObject.Find("Interface").transform;
            var root = Make("Book", canvas, typeof(AudioSource), typeof(global::Book));
            var book = root.GetComponent<global::Book>();
            var window = Make("Book Window", root.transform);
            // Open Book is parented to the canvas rather than this window, so it is the one
            // control still reachable while the book is closed.
            window.SetActive(false);
            book.book = window;
            BookButton("Open Book", canvas, () => book.BookActive(true), new Vector2(860, 480));
            BookButton("Close Book", window.transform, () => book.BookActive(false), new Vector2(560, 400));
            book.pageLeftArrow = BookButton("Page Left", window.transform, book.PreviousPage, new Vector2(-560, -400));
            book.pageRightArrow = BookButton("Page Right", window.transform, book.NextPage, new Vector2(560, -400));

            var movies = Make("Movies Page", window.transform);
            book.movieLeftArrow = BookButton("Movie Left", movies.transform, book.PreviousMovie, new Vector2(-300, 0)).image;
            book.movieRightArrow = BookButton("Movie Right", movies.transform, book.NextMovie, new Vector2(300, 0)).image;
            // the book's movies are the videos by id: the intro, then the four endings
            string[] titles = { "Intro", "Fighter Tree", "The Isolationist", "The Pacifist", "Fisherman Tree" };
            for (int i = 0; i < titles.Length; i++)
            {
                // The for loop shares one i across iterations, so each click handler needs its own
                // copy; capturing i directly would make every button pass 5.
                int id = i;
                // A title's index is both the id given to PlayMovie and the entry's position in
                // book.movies, so the two stay aligned.
                var movie = BookButton(titles[i], movies.transform, () => book.PlayMovie(id), Vector2.zero).gameObject.AddComponent<MovieData>();
                movie.locked = true;
                book.movies.Add(movie);
            }
            book.lockImage = Add<Image>("Movie Lock", movies.transform);
            book.currentMovie = Add<Text>("Current Movie", movies.transform);

            var achievements = Make("Achievements Page", window.transform);
            book.achievmentUpArrow = BookButton("Achievements Up", achievements.transform, book.PreviousAchievement, new Vector2(-200, 300)).image;
            book.achievmentDownArrow = BookButton("Achievements Down", achievements.transform, book.NextAchievement, new Vector2(-200, -300)).image;
            // five rows: the list scrolls one achievement at a time, down to the last five
            for (int i = 1; i <= 5; i++)
            {
                // Rows sit at y 200, 100, 0, -100 and -200, between the up arrow at 300 and the
                // down arrow at -300. The null onClick means the listener is added below, once
                // data exists.
                var row = BookButton("Achievement " + i, achievements.transform, null, new Vector2(-200, 300 - i * 100));
                var data = row.gameObject.AddComponent<InGameAchievementData>();
                row.onClick.AddListener(() => book.FocusAchievement(data));
                data.icon = Add<Image>("Achievement " + i + " Icon", row.transform);
                data.nameText = Add<Text>("Achievement " + i + " Name", row.transform);
                data.lockedOverlay = Make("Achievement " + i + " Locked", row.transform);
                book.achievements.Add(data);
            }
            book.focusedAchievementIcon = Add<Image>("Focused Achievement Icon", achievements.transform);
            book.focusedAchievementName = Add<Text>("Focused Achievement Name", achievements.transform);
            book.focusedAchievementDescription = Add<Text>("Focused Achievement Description", achievements.transform);
            book.focusedAchievementLock = Add<Image>("Focused Achievement Lock", achievements.transform);
            // The movies page is listed first and achievements second.
            book.pages = new[] { movies, achievements };
            Fill(root);

            // F12 writes the next "Screenshot N.png" under the data folder and flashes the screen white
            var screenshots = Make("Screenshot Canvas", null, typeof(Canvas), typeof(Screenshotter));
            Add<Image>("Flash", screenshots.transform);
            Fill(screenshots);
        }

        static Button BookButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, Vector2 at)
        {
            var button = Add<Button>(name, parent);
            button.image = button.gameObject.AddComponent<Image>();
            // A null action leaves the button with no listener.
            if (onClick != null) button.onClick.AddListener(onClick);
            // The position is relative to the parent, so controls move with their page.
            button.transform.localPosition = at;
            return button;
        }
    }
}
