using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour
{
    [SerializeField] private float _delay;

    [SerializeField] private string _level;

    [SerializeField] private bool _coroutine;

    private float _time;

    private bool _loading;

    public float Progress { get; private set; }

    private void Update()
    {
        _time += Time.deltaTime;

        // Fires once, on the first frame after _delay seconds have passed; _loading blocks
        // repeats.
        if (_delay - _time < 0.0f && !_loading)
        {
            _loading = true;

            if (_coroutine)
            {
                StartCoroutine(Loading());
            }
            else
            {
                SceneManager.LoadScene(_level);
            }
        }
    }

    private IEnumerator Loading()
    {
        Progress = 0.0f;

        AsyncOperation operation = SceneManager.LoadSceneAsync(_level);
        // The scene stays inactive while the loop runs, so Progress can be shown in the meantime;
        // without activation, loading stops at 0.9, which ends the loop.
        operation.allowSceneActivation = false;

        while (operation.progress < 0.9f)
        {
            // Max keeps Progress from moving backwards between frames.
            Progress = Mathf.Max(operation.progress, Progress);
            yield return new WaitForEndOfFrame();
        }

        operation.allowSceneActivation = true;
    }
}
