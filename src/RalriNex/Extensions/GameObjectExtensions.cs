/*
 * Collects game objects by tag from the active scene, and components of a type from every loaded
 * scene, with inactive objects included. The tag search with no parent hands each root of the
 * active scene to the per-parent search and joins the results. The per-parent search checks the
 * parent and then every descendant. The type search walks each loaded scene's roots and gathers
 * matching components from their whole hierarchies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RalriNex.Extensions
{
    public static class GameObjectExtensions
    {
        public static List<GameObject> FindObjectsWithTag(string tag)
        {
            var gameObjects = new List<GameObject>() { };
            var resultList = new List<GameObject>() { };
            // Fills the list with the active scene's root objects only, so other loaded scenes are
            // not searched.
            SceneManager.GetActiveScene().GetRootGameObjects(gameObjects);

            foreach (var objectsWithTag in from t in gameObjects
                                           select FindObjectsWithTag(tag, t) into objectsWithTag
                                           where objectsWithTag != null
                                           select objectsWithTag)
            {
                resultList.AddRange(objectsWithTag);
            }

            return resultList;
        }
        public static List<GameObject> FindObjectsWithTag(string tag, GameObject parent)
        {
            var result = new List<GameObject>();

            // Passing true includes inactive descendants. The array also holds the parent's own
            // transform, which is skipped below so the parent is not added twice.
            var children = parent.GetComponentsInChildren<Transform>(true);
            if (parent.CompareTag(tag))
            {
                result.Add(parent);
            }
            result.AddRange(from child in children where child != parent.transform && child.CompareTag(tag) select child.gameObject);

            return result;
        }

        public static List<T> FindObjectsOfTypeAll<T>()
        {
            var results = new List<T>();
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);
                // Only fully loaded scenes are searched.
                if (scene.isLoaded)
                {
                    var rootGameObjects = scene.GetRootGameObjects();
                    foreach (var t in rootGameObjects)
                    {
                        // Inactive descendants are included here as well.
                        results.AddRange(t.GetComponentsInChildren<T>(true));
                    }
                }
            }

            return results;
        }
    }
}
