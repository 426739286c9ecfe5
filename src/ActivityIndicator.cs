using UnityEngine;

/// <summary>
/// The loading indicator on the LoadingView prefab: shown while a movie loads, removed once it is
/// ready.
/// </summary>
public class ActivityIndicator : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
