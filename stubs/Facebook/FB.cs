// Stand-in for the Facebook SDK (Facebook.Unity): sign-in of a fixed local test user; callbacks come on the next frame of the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Queues the work of each call, and the next engine tick runs only what was queued before it
    /// began, so a callback that calls again is answered a tick later.
    /// </summary>
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        internal const string TestUserId = "100000000000001";

        private static readonly Queue<Action> pending = new Queue<Action>();

        static FB()
        {
            EngineHost.Tick += (deltaTime, unscaledDeltaTime) => RunPending();
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// onHideUnity is never called here, unlike the SDK, which calls it when its dialogs cover
        /// the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Later(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>
        /// Does nothing here; the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        // The player accepts at once: the test user is signed in with the asked permissions.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Later(() =>
            {
                var token = new AccessToken("TEST-" + Guid.NewGuid().ToString("N"), TestUserId);
                AccessToken.CurrentAccessToken = token;
                var result = new Result(new Dictionary<string, object>
                {
                    { "user_id", token.UserId },
                    { "access_token", token.TokenString }
                });
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        // Answers "/me?fields=..." with the test user's profile (only the asked fields); any
        // other query, or no signed-in user, gets a Graph API style {"error": {"message": ...}}.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // method and formData are not read, so a POST is answered like a GET, whereas the SDK
            // sends them to the Graph API.
            Later(() =>
            {
                if (callback != null)
                {
                    callback(Answer(query));
                }
            });
        }

        private static Result Answer(string query)
        {
            if (!IsLoggedIn)
            {
                return Error("An active access token must be used to query information about the current user.");
            }
            string path = query;
            string fields = "id,name";
            int q = query.IndexOf('?');
            if (q >= 0)
            {
                path = query.Substring(0, q);
                foreach (string pair in query.Substring(q + 1).Split('&'))
                {
                    if (pair.StartsWith("fields="))
                    {
                        fields = Uri.UnescapeDataString(pair.Substring("fields=".Length));
                    }
                }
            }
            if (path.Trim('/') != "me")
            {
                return Error("Unsupported get request: " + query);
            }
            var profile = new Dictionary<string, object>
            {
                { "id", AccessToken.CurrentAccessToken.UserId },
                { "name", "Test User" },
                { "first_name", "Test" },
                { "last_name", "User" },
                { "email", "test.user@example.com" },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" }, { "is_silhouette", true } } } } }
            };
            var answer = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                object value;
                if (profile.TryGetValue(field.Trim(), out value))
                {
                    answer[field.Trim()] = value;
                }
            }
            return new Result(answer);
        }

        private static Result Error(string message)
        {
            return new Result(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } });
        }

        private static void Later(Action action)
        {
            pending.Enqueue(action);
        }

        private static void RunPending()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
            {
                var action = pending.Dequeue();
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
