/*
 * Declares an empty MonoBehaviour that holds no fields and runs no code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackBtnHandler : MonoBehaviour {

}
