/*
 * Contract for a video-site parser whose parsing and download-URL decryption run as enumerators
 * and report results only through callbacks.
 */
using System;
using System.Collections;

internal interface IVideoHosting
{
    String GetVideoParserName();
    String[] GetVideoParserSignatures();
    bool TryNormalizeUrl(String url, out String normalizedUrl);
    IEnumerator Parse(String url, Action<String, VideoHostingInfo[]> doneAction, Action<String> errorAction);
    IEnumerator DecryptDownloadUrl(VideoHostingInfo videoInfo, Action<VideoHostingInfo> completeCallback);
}
