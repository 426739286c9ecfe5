/*
 * Downloads a named bundle from a fixed base address and saves its bytes to
 * persistentDataPath/TD/<name>.dat, reporting progress and status through registered callbacks.
 * DownloadTrainDataAsset must be run as a coroutine, and it walks the status from Downloading to
 * Complete or Faile. Every status change goes through DownloadStatusChange, which updates the
 * public status field before notifying listeners. Callbacks should be added before the coroutine
 * starts, or they miss the earlier events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内の情報をダウンロードし
/// ローカル化を行う処理。
/// </summary>
public class AssetBundleDownloader : MonoBehaviour
{
    /// <summary>
    /// The bundle name is appended directly, so this base must end with a slash.
    /// </summary>
    private const string SourceURL = "http://assets.example/railway_test/asset/";
    /// <summary>
    /// ローカル化のステータス
    /// </summary>
    public enum LoadStatus
    {
        /// <summary>
        /// まだ何もしていない
        /// </summary>
        None,
        /// <summary>
        /// ダウンロード中
        /// </summary>
        Downloading,
        /// <summary>
        /// 作成完了
        /// </summary>
        Complete,
        /// <summary>
        /// ローカル化処理中
        /// </summary>
        Loading,
        /// <summary>
        /// エラーが発生しました
        /// </summary>
        Faile
    }
    /// <summary>
    /// ローカル化の進捗が変わった時に呼ばれます
    /// </summary>
    public delegate void DownloadProcessStatusChanged(LoadStatus status);
    /// <summary>
    /// ローカル化進捗が変わった時に呼ばれます
    /// </summary>
    /// <param name="value">ダウンロードの進捗の値</param>
    public delegate void ProgressValueChange(float value);

    /// <summary>
    /// Starts at None, the enum's default, until the first download begins.
    /// </summary>
    public LoadStatus status;
    /// <summary>
    /// The field is set before listeners run, so a listener reading status sees the new value.
    /// </summary>
    private void DownloadStatusChange(LoadStatus status)
    {
        this.status = status;
        if (_progressStatusCallback != null)
        {
            _progressStatusCallback(this.status);
        }
    }

    /// <summary>
    /// Stays null until a callback is added, so each invocation checks for null first.
    /// </summary>
    private event ProgressValueChange _valueChangeCallback;
    /// <summary>
    /// ダウンロード進捗が変わった時処理させたい物を登録します
    /// </summary>
    /// <param name="callback"></param>
    public void AddProgressValueChangeCallback(ProgressValueChange callback)
    {
        _valueChangeCallback += callback;
    }
    /// <summary>
    /// 登録された物を削除します
    /// </summary>
    /// <param name="callback"></param>
    public void RemoveProgressValueChangeCallback(ProgressValueChange callback)
    {
        _valueChangeCallback -= callback;
    }

    private event DownloadProcessStatusChanged _progressStatusCallback;
    /// <summary>
    /// ローカル化のステータスが変わった時処理させたい物を登録します
    /// </summary>
    /// <param name="callback"></param>
    public void AddDownloadStatusChangeCallback(DownloadProcessStatusChanged callback)
    {
        _progressStatusCallback += callback;
    }
    /// <summary>
    /// 登録された物を削除します
    /// </summary>
    /// <param name="callback"></param>
    public void RemoveDownloadStatusChangeCallback(DownloadProcessStatusChanged callback)
    {
        _progressStatusCallback -= callback;
    }




    /// <summary>
    /// AssetBundleからデータテーブルをダウンロードします
    /// </summary>
    /// <param name="bundleName">URLからダウンロードするデータの名前</param>
    /// <returns>コルーチン</returns>
    public IEnumerator DownloadTrainDataAsset(string bundleName)
    {
        // Adds a query value that changes with the current time, so repeated requests use
        // different URLs.
        string url = SourceURL + bundleName + "?time=" + DateTime.Now.GetHashCode();

        string filePath = Application.persistentDataPath + "/TD/" + bundleName + ".dat";
        DownloadStatusChange(LoadStatus.Downloading);
        using (WWW www = new WWW(url))
        {
            // Real time ignores Time.timeScale, so the stall timer still runs while the game is
            // paused.
            float startTime = Time.realtimeSinceStartup;
            while (!www.isDone)
            {
                yield return 0;
                // The timeout only applies while progress is exactly zero; once any byte arrives,
                // a slow download can run indefinitely.
                if (www.progress == 0f)
                {
                    if (Time.realtimeSinceStartup - startTime > 5f)
                    {
                        DownloadStatusChange(LoadStatus.Faile);
                        // Leaving the loop here keeps isDone false, so the else branch below runs
                        // and status listeners receive Faile a second time.
                        break;
                    }
                }
                // Progress is reported once per frame, including frames after the zero-progress
                // check.
                if (_valueChangeCallback != null)
                {
                    _valueChangeCallback(www.progress);
                }
            }
            // The isDone check sends a timed-out request to the failure branch even when error is
            // empty.
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/TD");
                // Removes any earlier copy before writing; File.Delete does not throw when the
                // file is absent.
                System.IO.File.Delete(filePath);
                System.IO.File.WriteAllBytes(filePath, www.bytes);
                if (!System.IO.File.Exists(filePath))
                {
                    DownloadStatusChange(LoadStatus.Faile);
                    yield break;
                }
                DownloadStatusChange(LoadStatus.Complete);
            }
            else
            {
                DownloadStatusChange(LoadStatus.Faile);
                if (www.error != null)
                {
                    // Status is already Faile when this throws, and the exception surfaces in
                    // whatever advances the enumerator.
                    throw new Exception("WWW download had an error:" + www.error);
                }
                yield break;
            }
            yield return www;
        }
    }
}
