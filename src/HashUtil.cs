/*
 * Downloads HTTP resources on thread-pool threads, either into memory (HttpGetBytes) or onto disk
 * with optional MD5 verification (HttpGetFile). Each constructor queues its own work item and
 * returns at once, so callers poll IsDone, Progress and Error until IsDone turns true. Progress
 * stays at or below 0.99 while bytes arrive and becomes 1 only on success. Failures are wrapped in
 * ExceptionShell, tagged "web" for request or checksum errors and "io" for file errors, and the
 * response and request are closed in finally blocks.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Security.Cryptography;
using Mars.Core;

/// <summary>
/// Marks a downloaded file whose MD5 differs from the expected value; it carries no message.
/// </summary>
public class Md5InvalidException : Exception{
    public Md5InvalidException(){
    }
}

/// <summary>
/// Tags an exception with a short state string ("web" or "io" here) and keeps the original
/// exception in the public inner field.
/// </summary>
public class ExceptionShell : Exception{
    public string state;
    public Exception inner;

    public ExceptionShell(Exception org){
        state = null;
        inner = org;
    }

    public ExceptionShell(string state, Exception org){
        this.state = state;
        this.inner = org;
    }
}

public class HttpGetBytes{
    const int STEP = 1024 * 10; //下载分支大小

    /// <summary>
    /// The download starts immediately on a pool thread; timeout is in seconds and is multiplied by
    /// 1000 for the request.
    /// </summary>
    public HttpGetBytes(string url, int timeout = 60){
        System.Threading.ThreadPool.QueueUserWorkItem((state) =>{
            AsyncDownloadBytes(url, timeout);
        });
    }

    public bool IsDone{ get; private set; }
    public float Progress{ get; private set; }
    public Exception Error{ get; private set; }
    public byte[] Bytes;

    /// <summary>
    /// With an unknown length (ContentLength -1 gives totalLen -1), progress is estimated against 3
    /// MiB, so 1.5 MiB received reads 0.5. Either way it is capped at 0.99, so only a completed
    /// download reports 1.
    /// </summary>
    float UpdateProgress(int totalLen, int hasDone) {
        float progress = 0;
        if (totalLen <= 0){
              progress = hasDone / (3 * 1024 * 1024f);
        } else                {
              progress = hasDone / (float)totalLen;
        }

        if (progress > 0.99f)       {
              progress = 0.99f;
        }

        return progress;//重置进度显示
    }

    void AsyncDownloadBytes(string url, int timeout){
        Error = null;
        Progress = 0;
        IsDone = false;

        WebRequest req = null;
        WebResponse resp = null;
        try{
            req = WebRequest.Create(Ipv6Support.FinalUrl(url));
            req.Method = "GET";
            req.Timeout = timeout * 1000;
            req.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            req.Proxy = null;

            if (req is HttpWebRequest)
            {
                ((HttpWebRequest)req).AllowAutoRedirect = false;
            }

            resp = req.GetResponse();

            Stream stream = resp.GetResponseStream();
            using (MemoryStream buf = new MemoryStream())
            {
                byte[] recvBuf = new byte[HttpGetBytes.STEP];
                int total = (int)resp.ContentLength;
                int hasDoneLen = 0;
                int bufCount;
                
                // Chunks are appended to a memory buffer, and Bytes is assigned only after the
                // stream ends, before IsDone is set.
                while ((bufCount = stream.Read(recvBuf, 0, recvBuf.Length)) > 0){
                    buf.Write(recvBuf, 0, bufCount);

                    hasDoneLen += bufCount;
                                               
                    Progress = UpdateProgress(total, hasDoneLen);
                }
                Bytes = buf.ToArray();
                Progress = 1f;
                IsDone = true;
            }
        }catch(Exception e){
            // Any exception, timeouts included, is logged and surfaced through Error tagged "web",
            // and IsDone is still set so that pollers stop.
            LogMgr.Instance.Info(e);
            Error = new ExceptionShell("web", e);
            IsDone = true;
        }finally {
            if (resp != null) {
                try {
                    resp.Close();
                } catch (Exception) { }
            }

            if (req != null && req is HttpWebRequest) {
                try {
                    req.Abort();
                } catch (Exception) { }
            }
        }
    }
}

/// <summary>
/// Works like HttpGetBytes but streams to filePath, recreating the file first and checking its MD5
/// afterwards when a digest is given.
/// </summary>
public class HttpGetFile{
    const int STEP = 1024 * 10; //下载分支大小

    public bool IsDone;
    //进度.
    public float Progress;

    /// <summary>
    /// A null or empty md5 skips verification; otherwise it is compared case-insensitively with the
    /// hex digest of the written file.
    /// </summary>
    public HttpGetFile(string url, string filePath, string md5 = null, int timeout = 60){
        System.Threading.ThreadPool.QueueUserWorkItem((state) =>{
            AsyncDownloadFile(url, filePath, timeout, md5);
        });
    }

    public Exception Error{ get; private set; }

    //IsDone必须最后赋值
    //出错或者下载失败都会发送出错的问题

    float UpdateProgress(int total, int hasDone) {
        float progress = 0;
        if (total <= 0){
            progress = hasDone / (3 * 1024 * 1024f);
        }
        else {
            progress = (float)hasDone / total;
        }
        
        if (progress > 0.99f){
            progress = 0.99f;
        }
        
        return progress;//重置进度显示
    }
    
    /// <summary>
    /// Reads the whole file back and formats each hash byte as two uppercase hex digits.
    /// </summary>
    string CalcMD5(string filePath) {
        var fileByte = File.ReadAllBytes (filePath);
        byte[] hashBytes = Mars.Core.SecurityUtil.Md5 (fileByte);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++){
            sb.Append(hashBytes[i].ToString("X2"));
        }
        
        return sb.ToString();
    }

    void AsyncDownloadFile(string url, string filePath, int timeout, string md5)
    {
        byte[] recvBuf = new byte[HttpGetFile.STEP];
        Progress = 0;
        Error = null;
        IsDone = false;

        // Download errors return early, so the MD5 check runs only on a file that was fully
        // written.
        Exception e = _AsyncDownloadFile (url, filePath, timeout, recvBuf);
        if (e != null) {
            Error = e;  
            IsDone = true;
            return;
        }

        if (!string.IsNullOrEmpty(md5)){
            string realMD5 = CalcMD5(filePath);
            if (!realMD5.Equals(md5, StringComparison.OrdinalIgnoreCase)){
                UnityEngine.Debug.LogError(string.Format("Md5检测失败({0}/{1})", realMD5, md5));
                // A mismatched file is deleted so that a later run cannot reuse it. A failed
                // delete is only logged, and the checksum error is still reported.
                try {
                    if (File.Exists(filePath)) {
                        File.Delete(filePath);
                    }
                }catch (Exception ex) {
                    LogMgr.Instance.Exception(ex);
                }
                
                Error = new ExceptionShell("web", new Md5InvalidException());
                IsDone = true;
                return;
            }
        }
        
        Progress = 1;
        Error = null;
        IsDone = true;
    }

    /// <summary>
    /// Deletes any existing file at filePath, opens a new empty one and resets hasDoneLen to 0. An
    /// IO failure comes back as an "io" ExceptionShell instead of being thrown.
    /// </summary>
    Exception TryReload(bool isHttp, string filePath, ref FileStream writer, ref int hasDoneLen){
        try{
            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists){
                fileInfo.Delete();
            }
            writer = new FileStream(filePath, FileMode.Create);
            hasDoneLen = 0;
            Platform.SetNoBackupFlag(filePath);
            return null;
        } catch (Exception e){
            LogMgr.Instance.Info(e);
            return new ExceptionShell("io", e);
        }
    }

    /// <summary>
    /// Turns a write failure into an "io" ExceptionShell so the read loop can return it rather than
    /// unwinding into the outer "web" handler.
    /// </summary>
    Exception WriterStream(FileStream writer, byte[] bs, int offset, int count){
        try{
            writer.Write(bs, offset, count);
            return null;
        } catch (Exception e){
            LogMgr.Instance.Info(e);
            return new ExceptionShell("io",e);
        }
    }

    //下载文件
    Exception _AsyncDownloadFile(string url, string filePath, int timeout, byte[] recvBuf){
        WebRequest req = null;
        WebResponse resp = null;
        FileStream writer = null;
        
        try{
            req = WebRequest.Create(Ipv6Support.FinalUrl(url));
            var isHttp = req is HttpWebRequest;
            req.Method = "GET";
            
            int hasDoneLen = 0; //已完成的长度
            // The target file is created before the request is sent, so a file-system failure
            // returns before any network traffic.
            var reloadErrCode = TryReload(isHttp, filePath, ref writer, ref hasDoneLen);
            if(reloadErrCode != null)
            {
                return reloadErrCode;
            }
            
            req.Timeout = timeout * 1000;
            req.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            req.Proxy = null;
            if(isHttp)
            {
                ((HttpWebRequest)req).AllowAutoRedirect = false; //只需要数据协议重定向, 如果是服务器重定向, 那是服务器的问题, 工具不用处理
                if (hasDoneLen > 0) {
                    ((HttpWebRequest)req).AddRange(hasDoneLen);
                }
            }
 
            resp = req.GetResponse();
            
            // ContentLength is -1 when the server sends no length, so with hasDoneLen 0, total is
            // -1 and UpdateProgress falls back to its 3 MiB estimate.
            int total = hasDoneLen + (int)resp.ContentLength;
            Progress = UpdateProgress(total, hasDoneLen);

            Stream stream = resp.GetResponseStream();
            int bufCount;
            while ((bufCount = stream.Read(recvBuf, 0, recvBuf.Length)) > 0){

                var errCode = WriterStream(writer, recvBuf, 0, bufCount);
                if (errCode != null) {
                    return errCode;
                }

                hasDoneLen += bufCount;
                Progress = UpdateProgress(total, hasDoneLen);
            }

            return null;
        }catch(Exception e){
            LogMgr.Instance.Info(e);
            
            return new ExceptionShell("web", e);
        }finally{
            // The writer is closed here on every outcome, which flushes the data before
            // AsyncDownloadFile reads the file back for MD5.
            if (writer != null) {
                try {
                    writer.Close();
                } catch (Exception) { }
            }
            
            if (resp != null) {
                try {
                    resp.Close();
                } catch (Exception) { }
            }
            
            if (req != null && req is HttpWebRequest) {
                try {
                    req.Abort();
                } catch (Exception) { }
            }
        }
    }
}
