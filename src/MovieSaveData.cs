/*
 * Serializable movie lock record. Book writes movieStates, where true means locked, and reads
 * movieLocked only from older per-account files, where true means unlocked.
 */
using System.Collections.Generic;
using System;

[Serializable]
class MovieSaveData
{
    public List<bool> movieLocked;


    public List<bool> movieStates;

    public MovieSaveData()
    {
        movieLocked = new List<bool>();
        // Defaults to five locked entries.
        movieStates = new List<bool>()
        {
            true,
            true,
            true,
            true,
            true
        };
    }
}
