/*
 * Editor-only helper that opens the fake fight scene, then either finds the scene component or
 * instantiates it from a prefab. It passes the component a skill id and a timeline id and then
 * opens the Timeline window. The singleton is created on the first access to instance.
 */
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gameplay.FakeFight
{
    public class FakeFightManager
    {
        private static FakeFightManager _instance;
        private const string PrefabPath = "Assets/Editor/SkillEditor/Res/skill_editor_prefab.prefab";

        public static FakeFightManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FakeFightManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Searches for the scene component on every access and returns null when none is loaded.
        /// </summary>
        public AudioSource CriSource
        {
            get
            {
                var scene = Object.FindObjectOfType<CmpFakeFightScene>();
                if (!scene) return null;
                    
                return scene.CriSource;
            }
        }
        
        private FakeFightManager()
        {
        }

        // 外部调用的入口
        public void Init(int skillId, int timelineId)
        {
            // Opening in the default single mode replaces the open editor scenes, so the search
            // below sees only this scene's objects.
            EditorSceneManager.OpenScene("Assets/Scenes/FakeFight.unity");
            
            var fakeSceneCmp = Object.FindObjectOfType<CmpFakeFightScene>();
            if (fakeSceneCmp != null)
            {
                fakeSceneCmp.ForceInit(skillId, timelineId);
            }
            else
            {
                // If the scene lacks the component, the prefab is instantiated into the active
                // scene and the scene is marked dirty so the editor treats it as having unsaved
                // changes.
                var prefab = AssetDatabase.LoadAssetAtPath<GameObject>(PrefabPath);
                var obj = Object.Instantiate(prefab);
                var activeScene = SceneManager.GetActiveScene();
                EditorSceneManager.MarkSceneDirty(activeScene);
                fakeSceneCmp = obj.GetComponent<CmpFakeFightScene>();
                fakeSceneCmp.ForceInit(skillId, timelineId);
            }
            
            EditorApplication.ExecuteMenuItem("Window/Sequencing/Timeline");
        }
    }
}
