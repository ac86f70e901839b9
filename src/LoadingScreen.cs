/*
 * Keeps one persistent full-screen overlay texture that is shown while a level loads and hidden
 * again when Unity reports the new level loaded; any later copy destroys itself in Awake.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public Texture2D texture;
    private static LoadingScreen instance;

    private void Awake()
    {
        if(instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Added disabled and centred at viewport position 0.5, 0.5, so it only appears once Load
        // is called.
        gameObject.AddComponent<GUITexture>().enabled = false;
        guiTexture.texture = texture;
        transform.position = new Vector3(0.5f, 0.5f, 0.0f);
        DontDestroyOnLoad(this);
    }

    public void Load(int index)
    {
        if(NoInstance())
            return;

        // The overlay stays on until the level is loaded.
        instance.guiTexture.enabled = true;
        Application.LoadLevel(index);
    }

    public void Load(string name)
    {
        if(NoInstance())
            return;

        instance.guiTexture.enabled = true;
        Application.LoadLevel(name);
    }

    private void OnLevelWasLoaded(int level)
    {
        instance.guiTexture.enabled = false;
    }

    /// <summary>
    /// Logs an error and returns true when no instance exists, letting both Load overloads bail out
    /// early.
    /// </summary>
    private static bool NoInstance()
    {
        if(!instance)
            Debug.LogError("Loading Screen is not existing in scene.");

        return !instance;
    }
}
