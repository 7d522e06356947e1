// Stand-in for Firebase (App, Messaging): the app is available, topic subscriptions are kept (across starts, as the service keeps a
// device's, in the app's data folder), and no token or message ever arrives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available
	}

	public class FirebaseApp
	{
		public static DependencyStatus CheckDependencies()
		{
			return DependencyStatus.Available;
		}

		public static Task<DependencyStatus> FixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public class FirebaseMessage
	{
		public string From { get; set; }
		public IDictionary<string, string> Data { get; set; }
		public FirebaseNotification Notification { get; set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
	}

	public static class FirebaseMessaging
	{
		// The topics this device is subscribed to, as the last start left them.
		static readonly HashSet<string> s_Topics = new HashSet<string>(File.Exists(TopicsFile) ? File.ReadAllLines(TopicsFile) : new string[0]);

		static string TopicsFile
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "FirebaseTopics.txt"); }
		}

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

		public static Task Subscribe(string topic)
		{
			s_Topics.Add(topic);
			File.WriteAllLines(TopicsFile, s_Topics);
			return Task.CompletedTask;
		}

		public static Task Unsubscribe(string topic)
		{
			s_Topics.Remove(topic);
			File.WriteAllLines(TopicsFile, s_Topics);
			return Task.CompletedTask;
		}
	}
}
