/*
 * These tests check saving and loading through GameData. One test builds an elevator by hand, sets
 * dog and elevator state, and saves. It then changes every saved value and loads, and expects each
 * saved value back. The other deletes the save file and checks that a forced save writes it only
 * after a short delay on the game loop.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        [Fact]
        public void ASavedGameBringsBackTheDogAndAnElevator()
        {
            // The game scene as the start builds it; the dog and GameData are part of it.
            using var play = new Play("Game");
            // The other end sits at y 40, and the elevator's loaded target is checked against that
            // height.
            var end = new GameObject("Elevator top").transform;
            end.position = new Vector3(0f, 40f, 0f);
            var elevatorObject = new GameObject("Elevator");
            // The object stays inactive while its guid and other end are assigned, so in Unity its
            // components' Awake and OnEnable run only once these are set.
            elevatorObject.SetActive(false);
            elevatorObject.AddComponent<BaseGameObejct>().guid = "test-elevator";
            var elevator = elevatorObject.AddComponent<Elevator>();
            elevator.otherEnd = end;
            elevatorObject.SetActive(true);
            play.Run(1.5f);     // GameData starts, loads and allows saving after a second

            Assert.NotNull(Dog.instance);
            Dog.instance.playerOwns = true;
            Dog.SetName("Rex");
            Dog.SetFetchAllowed(false);
            Dog.instance.hunger = 7f;
            elevator.speed = 2.5f;
            elevator.StartElevator();
            play.Run(0.2f);
            // The elevator is stopped after 0.2 seconds of travel, and the target set by
            // StartElevator is what gets saved.
            elevator.moving = false;
            GameData.instance.Save();

            // Every value saved above is changed here, so each assert after Load shows it came
            // from the save.
            Dog.SetName("Other");
            Dog.instance.playerOwns = false;
            Dog.SetFetchAllowed(true);
            Dog.instance.hunger = 1f;
            elevator.speed = 9f;
            elevator.targetPosition = Vector3.zero;
            GameData.instance.Load();

            Assert.Equal("Rex", Dog.Name);
            Assert.True(Dog.instance.playerOwns);
            Assert.False(Dog.instance.fetchItems);
            Assert.Equal(7f, Dog.instance.hunger, 2);
            // it had fetched nothing (saved as id 0), and brings back nothing
            Assert.Null(Dog.instance.fetchedItem);
            Assert.Equal(2.5f, elevator.speed);
            Assert.Equal(40f, elevator.targetPosition.y, 3);
        }

        [Fact]
        public void AForcedSaveWaitsATenthOfASecondOnTheLoopThenWritesTheSave()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // The account's save file, which is deleted first so that its existence proves a fresh
            // write.
            string file = SData.CurrentAccountPath() + "Data.secure";
            File.Delete(file);

            GameData.ForceSave(false);
            play.Run(0.05f);
            Assert.False(File.Exists(file));
            // At 0.05 seconds nothing is written yet, and by 0.15 seconds the file exists,
            // bracketing the tenth-of-a-second delay.
            play.Run(0.1f);
            Assert.True(File.Exists(file));
        }
    }
}
