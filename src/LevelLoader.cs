using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour; both methods are empty.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
