// Stands in for UnityEngine's WWW and the Android Java bridge (AndroidJavaObject/AndroidJavaClass, which print their calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string m_ClassName;

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("[android] " + m_ClassName + "." + methodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
		}
	}
}
