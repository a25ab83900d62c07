/*
 * Downloads a URL into a file on the calling thread, through the StlAbstraction web request. The
 * caller may adjust the request (timeout, headers) before it is sent. A failed request or a
 * non-success status throws and leaves no file behind.
 */
using System;
using System.IO;
using ValleRia.StlAbstraction.Net;
using WebException = ValleRia.StlAbstraction.Net.WebException;

namespace ValleRia.IO
{
	public static class FileDownload
	{
		public static void Download(Uri _url, string _path, Action<IWebRequest> _configure = null)
		{
			IWebRequest request = WebRequestFactoryMethod.Create(_url);
			if (_configure != null)
			{
				_configure(request);
			}

			using (IWebResponse response = request.GetResponse())
			{
				int status = (int)response.StatusCode;
				if (status < 200 || status > 299)
				{
					throw new WebException("Download of " + _url + " failed with status " + response.StatusCode);
				}

				string tmpPath = _path + ".part";
				using (Stream input = response.GetResponseStream())
				using (Stream output = System.IO.File.Create(tmpPath))
				{
					input.CopyTo(output);
				}
				if (System.IO.File.Exists(_path))
				{
					System.IO.File.Delete(_path);
				}
				System.IO.File.Move(tmpPath, _path);
			}
		}
	}
}
