/*
 * Holds only one public bool and has no behavior of its own.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Grounded : MonoBehaviour {
    public bool isGrounded;
}
