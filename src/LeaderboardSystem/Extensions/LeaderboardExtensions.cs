/*
 * Two helpers for leaderboard code. The first picks a list element deterministically for a player.
 * The SendRequest coroutines POST a Unity form and pass the finished request to a success or
 * failure callback depending on the status code. The second overload only adds an int array,
 * passed unchanged to whichever callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ARC.DTOs.Leaderboard;
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using Random = System.Random;

namespace LeaderboardSystem.Extensions
{
    public static class LeaderboardExtensions
    {
        /// <summary>
        /// Seeds System.Random with the player id cast to int, so the same player always gets the
        /// same element from the same list.
        /// </summary>
        public static T RandomPlayerSpecific<T>(this LeaderboardProfile profile, IList<T> collection)
        {
            Random random = new Random((int)profile.PlayerId);
            int i = random.Next(0, collection.Count);
            return collection[i];
        }
        
        public static IEnumerator SendRequest(WWWForm request, string uri, Action<UnityWebRequest> onSuccess,
            Action<UnityWebRequest> onFail)
        {
            // The request is disposed when the coroutine ends, so callbacks must read the response
            // before they return.
            using var www = UnityWebRequest.Post(uri, request);
            www.chunkedTransfer = false;
            www.useHttpContinue = false;
            // Ten-second timeout.
            www.timeout = 10;
            yield return www.SendWebRequest();
            // Only status 200 counts as success; any other code, including other 2xx codes, goes
            // to onFail.
            if (www.responseCode != 200)
            {
                onFail?.Invoke(www);
            }
            else
            {
                onSuccess?.Invoke(www);
            }
            
            yield break;
        }
        
        public static IEnumerator SendRequest(WWWForm request, string uri, Action<UnityWebRequest, int[]> onSuccess,
            Action<UnityWebRequest, int[]> onFail, int[] ids)
        {
            using var www = UnityWebRequest.Post(uri, request);
            www.chunkedTransfer = false;
            www.useHttpContinue = false;
            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.responseCode != 200)
            {
                onFail?.Invoke(www,ids);
            }
            else
            {
               onSuccess?.Invoke(www,ids);
            }
            
            yield break;
        }
    }
}
