/*
 * Caches remote files under persistentDataPath/Download, with names built from a resource id and
 * the URL's extension. One instance handles one download at a time. DownloadFile stores the URL
 * and callbacks and reports an existing cached file at once; otherwise it trims the cache and
 * starts a WebClient transfer into a .tmp file. The completion handler then renames or deletes
 * that file and calls back with the path or with null. The static helpers compute and test cache
 * paths, and LoadLocalImage is a coroutine that loads a cached image as a Texture2D.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Net;
using System.ComponentModel;
using UnityEngine.Networking;

public class ResDownloadManager
{
    public static string DOWNLOAD_DIR = "Download";
    public static string PREFIX = "lvr_";
    public static string TMP = ".tmp";
    public static int MAX_CACHE_NUM = 500;
    /// <summary>
    /// Read once when the class is first used; every cache path is built from it.
    /// </summary>
    public static string persistentDataPath = Application.persistentDataPath;

    public static IEnumerator LoadLocalImage(string path, Action<Texture2D> onCompletedAction)
    {
        // The callback receives the texture before the WWW object is disposed.
        WWW www = new WWW($"file://{path}");
        yield return www;
        if (onCompletedAction != null)
        {
            onCompletedAction.Invoke(www.texture);
        }
        www.Dispose();
    }

    #region 普通下载

    private string localFile;
    private Action<float> onProgressAction;
    private Action<string> onCompletedAction;
    private Action<Texture2D> onImageCompletedAction;
    private string url;

    public void DownloadFile(string url, Action<float> onProgressAction, Action<string> onCompletedAction)
    {
        if (string.IsNullOrEmpty(url))
            return;
        this.url = url;
        // The URL's hash code serves as the resource id, matching what the one-argument
        // GetLocalFile computes.
        this.localFile = GetLocalFile(url.GetHashCode().ToString(), url);
        this.onProgressAction = onProgressAction;
        this.onCompletedAction = onCompletedAction;

        //判断本地文件是否易存在
        if (File.Exists(this.localFile))
        {
            // A cached copy skips the download: the completion callback runs at once and no
            // progress is reported.
            NotifyCompleted(this.localFile);
            return;
        }

        DeleteOldFiles();
        DoDownload();
    }

    private void DoDownload()
    {
        WebClient webClient = new WebClient();
        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted);
        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);
        // Writing under the .tmp name keeps a partial download from passing the File.Exists check
        // in DownloadFile.
        webClient.DownloadFileAsync(new Uri(this.url), this.localFile + TMP);
    }

    public void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        // A null argument is treated as success. On failure the temporary file is deleted and the
        // completion callback gets a null path.
        (sender as WebClient)?.Dispose();
        if (e == null || e.Error == null)
        {
            //Completed
            File.Move(this.localFile + TMP, this.localFile);
            NotifyCompleted(this.localFile);
        }
        else
        {
            Debug.Log(e.Error.Message);
            File.Delete(this.localFile + TMP);
            NotifyCompleted(null);
        }

    }

    public void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        if (e != null)
        {
            Debug.Log("Download progress:" + e.ProgressPercentage);
            NotifyProgress(e.ProgressPercentage);
        }
    }

    #endregion

    public static string GetLocalFile(string url)
    {
        return ResDownloadManager.GetLocalFile(url.GetHashCode().ToString(), url);
    }

    /// <summary>
    /// For example, resource id 12345 and a URL ending in a.png give
    /// persistentDataPath/Download/lvr_12345.png, and a negative hash keeps its minus sign. The
    /// call also creates the directory when it does not exist.
    /// </summary>
    public static string GetLocalFile(string resourceId, string url)
    {
        string ext = Path.GetExtension(url);
        string fileName = Path.GetFileNameWithoutExtension(url);
        string localName = resourceId + ext;
        string localDir = persistentDataPath + "/" + DOWNLOAD_DIR; ;
        if (!Directory.Exists(localDir))
        {
            Directory.CreateDirectory(localDir);
        }
        return localDir + "/" + PREFIX + localName;
    }

    public static string GetLocalFileUrl(string resourceId, string url)
    {
        return string.Format("file://{0}", ResDownloadManager.GetLocalFile(resourceId, url));
    }

    public static bool IsFileExist(string resourceId, string url)
    {
        return File.Exists(ResDownloadManager.GetLocalFile(resourceId, url));
    }

    /// <summary>
    /// Uses the callbacks stored by the latest DownloadFile call on this instance.
    /// </summary>
    public void NotifyCompleted(string path)
    {
        if (onCompletedAction != null)
        {
            onCompletedAction(path);
        }
    }

    public void NotifyProgress(float percentage)
    {
        if (onProgressAction != null)
        {
            onProgressAction(percentage);
        }
    }

    /// <summary>
    /// 超过缓存限制时，删除最早修改的文件，保留 MAX_CACHE_NUM 个
    /// </summary>
    public void DeleteOldFiles()
    {
        DirectoryInfo downloadDir = new DirectoryInfo(persistentDataPath + "/" + DOWNLOAD_DIR);
        if (!downloadDir.Exists)
            return;
        // Only files with the cache prefix are counted, so other files in the folder are never
        // removed.
        FileInfo[] cacheFiles = downloadDir.GetFiles(PREFIX + "*");
        if (cacheFiles.Length > MAX_CACHE_NUM)
        {
            var oldestFirst = cacheFiles.OrderBy(f => f.LastWriteTime);
            var enumerator = oldestFirst.GetEnumerator();
            // Deletes the files above the limit, oldest write time first: 503 cached files remove
            // the 3 oldest.
            for (int i = 0; i < oldestFirst.Count() - MAX_CACHE_NUM; i++)
            {
                if (enumerator.MoveNext())
                {
                    enumerator.Current.Delete();
                }
            }
        }

    }

}
