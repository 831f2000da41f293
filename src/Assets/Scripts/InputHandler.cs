using UnityEngine;
using Rewired;


public class InputHandler : MonoBehaviour
{
    
}
