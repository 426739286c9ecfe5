using UnityEngine;

/// <summary>
/// Fades the CanvasGroup beside it in or out over a short time, then raises endAnimation with true
/// for a fade in and false for a fade out.
/// </summary>
public class CanvasFade : MonoBehaviour
{
    private const float FadeSeconds = 0.3f;

    public event System.Action<bool> endAnimation;

    private CanvasGroup _canvasGroup;
    private float? _targetAlpha;

    void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    public void FadeIn()
    {
        _targetAlpha = 1f;
    }

    public void FadeOut()
    {
        _targetAlpha = 0f;
    }

    void Update()
    {
        if (_targetAlpha == null)
        {
            return;
        }
        float target = _targetAlpha.Value;
        _canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, target, Time.deltaTime / FadeSeconds);
        if (_canvasGroup.alpha == target)
        {
            _targetAlpha = null;
            if (endAnimation != null)
            {
                endAnimation(target == 1f);
            }
        }
    }
}
