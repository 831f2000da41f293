/*
 * Watches typed characters for an "f" followed by the i, s and h keys, and when the sequence
 * finishes it drops an item at the player and removes itself. Each typed 'f' starts a realtime MEC
 * coroutine that expects the keys in order, and every match restarts a two-second window. If time
 * runs out, the coroutine ends with no effect. The static instance backs Used and IsTyping.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem.Controls;

public class FishSwordHack : MonoBehaviour
{
    // Properties
    // ...................................................................................................
    private const float letterTimePadding = 2f;
    /// <summary>
    /// Reads true once no instance exists. Assigning true destroys the live component, and
    /// assigning false does nothing.
    /// </summary>
    public static bool Used
    {
        get => instance == null;
        set
        {
            if (instance != null)
            {
                if (value)
                {
                    Destroy(instance);
                }
            }
        }
    }
    public static bool IsTyping => instance != null && instance.typingHandle.IsRunning;

    // Backend         
    // ...................................................................................................
    private void Awake()
    {
        instance = this;

        UnityEngine.InputSystem.Keyboard.current.onTextInput += OnKeyboardTextInput;
    }
    private void OnDestroy()
    {
        UnityEngine.InputSystem.Keyboard.current.onTextInput -= OnKeyboardTextInput;
    }

    // EVENTS
    // ...................................................................................................
    private void OnKeyboardTextInput(char letter)
    {
        if (letter == 'f' || letter == 'F')
        {
            RunTypeUpdate();
        }
    }

    // MAIN FUNCTIONS
    // ...................................................................................................
    private void RunTypeUpdate()
    {
        // With SingletonBehavior.Abort, the new coroutine is dropped while one is already running
        // on typingHandle, so repeated 'f' presses don't restart the sequence.
        typingHandle = Timing.RunCoroutineSingleton(TypeUpdate(), typingHandle, Segment.RealtimeUpdate, SingletonBehavior.Abort);
    }
    private IEnumerator<float> TypeUpdate()
    {
        int letterIndex = 1;
        float elapsedTime = 0f;

        // elapsedTime resets on each matched key, so each letter gets its own two seconds. For
        // example, f, then i after 1.5 s, then s after another 1.9 s still counts.
        while (elapsedTime < letterTimePadding)
        {
            switch (letterIndex)
            {
                case 1:
                    ListenForPress(UnityEngine.InputSystem.Keyboard.current.iKey, ref elapsedTime, ref letterIndex);
                    break;

                case 2:
                    ListenForPress(UnityEngine.InputSystem.Keyboard.current.sKey, ref elapsedTime, ref letterIndex);
                    break;

                case 3:
                    ListenForPress(UnityEngine.InputSystem.Keyboard.current.hKey, ref elapsedTime, ref letterIndex);
                    break;

                case 4:
                    DropItem();
                    break;

                default:
                    break;
            }

            elapsedTime += Time.deltaTime;

            yield return Timing.WaitForOneFrame;
        }
    }
    private bool ListenForPress(KeyControl key, ref float timer, ref int index)
    {
        // isPressed reads the held state and only one key is checked per frame, so a held key
        // advances the sequence at most one step each frame.
        if (key.isPressed)
        {
            timer = 0f;
            index += 1;

            return true;
        }

        return false;
    }
    private void DropItem()
    {
        Timing.KillCoroutines(typingHandle);
        // Destroying the component right after the drop means the drop happens once. OnDestroy
        // then unhooks the text handler, and Used becomes true.
        ExtraFunctions.DropItem(GameInfo.player, 384);
        Destroy(this);
    }

    // Fields
    // ...................................................................................................
    private static FishSwordHack instance = default;
    private CoroutineHandle typingHandle = default;
}
