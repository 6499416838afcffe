/*
 * Spawns scene objects from a queue of placement records sorted by x as the player advances. A
 * subclass fills the queue with SetObjects, NewLevel or AddObjects, then calls UpdateScene each
 * step. UpdateScene takes an edge 25 units ahead of the player and spawns every queued record
 * within 5 units past that edge. In a looping level, each consumed record is queued again one
 * scene width further on. Pausing or privateLock makes records in range get consumed without being
 * spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class BaseSceneGenerator : MonoBehaviour {
    public const float DISTANCE_FROM_SOLRIZO = 25f;
    protected float sceneWidth;
    protected bool loopLevel;
    [HideInInspector]
    public float offset;
    bool pause;
    protected bool TrimRunners;
    /// <summary>
    /// Keys are the records' x positions, so index 0 is always the nearest unspawned record; keys
    /// must be unique.
    /// </summary>
    protected SortedList objects;
    protected bool enabledFreezing;
    protected bool privateLock;

    /// <summary>
    /// Static, so the cache is shared by every generator instance and lives across levels.
    /// </summary>
    static Dictionary<string, PlayObject> prefabsAliases = new Dictionary<string, PlayObject>();
    #region core
    public virtual void Pause() {
        pause = true;
    }
    public virtual void Resume() {
        pause = false;
    }
    public virtual void UnitySceneLoaded() {
    }
    public virtual void UnitySceneUnLoaded() {
    }
    public virtual void LevelStart() {
        Resume();
        // Until a subclass refills the queue, UpdateScene spawns nothing.
        objects = null;
    }
    public virtual void LevelEnd() {
    }
    public virtual void PlayerDeath() {
    }
    public virtual void PlayerFinish() {
    }
    public virtual void PlayerDeathStart() {
    }
    protected float Edge {
        get {
            // Example: a player at x = 100 gives an edge of 125.
            return GameInfo.GetInstance().Player.PlayTransform.position.x + DISTANCE_FROM_SOLRIZO;
        }
    }
    public virtual void UpdateScene() {
        if(GameInfo.GetInstance() != null && GameInfo.GetInstance().Player != null) {
            var edge = Edge;
            CreateNext(edge);
        }
    }
    public virtual void UpdateResources() {
    }
    void CorrectPosition(ref float x, float speed) {
        var pers = GameInfo.GetInstance().Player;
        var persX = pers.transform.position.x;
        var ptX = persX + DISTANCE_FROM_SOLRIZO;
        var l = ptX - x;
        var v = pers.rigidbody.velocity.x;
        if(v <= 0f)
            return;
        var t = l / v;
        x += speed * t;
    }
    protected static PlayObject GetPrefab(string id) {
	// The first lookup of an id reads the prefab's PlayObject component and caches it; later calls
	// return the cached component.
	if(!prefabsAliases.ContainsKey(id))
            prefabsAliases.Add(id, (PrefabsManager.Instance[id] as GameObject).GetComponent<PlayObject>()); ;
        return prefabsAliases[id];
    }

    void TryCreateNext(float x) {
        if(objects == null || objects.Count < 1)
            return;
        var obj = (SceneInfo.PlayObjectInfo)objects.GetByIndex(0);
        if(obj.pos.x <= x + 5f) {
            CreateNext(x);
        }
    }
    public virtual void ClearObjectsPool() {
        if(objects != null)
            objects.Clear();
    }
    /// <summary>
    /// Handles the head record and then, through TryCreateNext, the records after it, so one call
    /// covers every record whose x is at most x + 5.
    /// </summary>
    void CreateNext(float x) {
        if(objects == null || objects.Count < 1)
            return;
        var obj = (SceneInfo.PlayObjectInfo)objects.GetByIndex(0);
        PlayObject target = null;
        // While paused or locked, only one in-range record is discarded per call, with no
        // recursion.
        if(pause || privateLock) {
            if(obj.pos.x <= x + 5f) {
                if(loopLevel) {
                    obj.pos.x += sceneWidth;
                    obj.target += sceneWidth;
                    objects.Add(obj.pos.x, obj);
                }
                objects.RemoveAt(0);
                return;
            }
        }
        if(obj.pos.x <= x + 5f) {
            var x_temp = obj.pos.x;
            // The spawn still uses the original x saved in x_temp. The trimmed x is used only for
            // the TargetX offset and the looped key.
            if(TrimRunners && obj.speed > 0f && obj.pos.x < x - 5f) {
                obj.pos.x = x;
            }
            target = PlayObjectStorage.GetInstance().CreatePlayObjectByName(GetPrefab(obj.id).GetKeyName(),
                new Vector3(x_temp, obj.pos.y, 0f), Quaternion.identity, null, false);
        } else {
            return;
        }
        if(target != null) {
            var fakeRun = target.GetComponent<Cmp_FakeRun>();
            if(fakeRun != null)
                fakeRun.TargetX = obj.target - obj.pos.x;
        }
        if(loopLevel) {
            obj.pos.x += sceneWidth;
	    obj.target += sceneWidth;
            // Re-adding before RemoveAt(0) is needed because the shifted key sorts after the head,
            // so index 0 still refers to the consumed record.
            objects.Add(obj.pos.x, obj);
        }
        objects.RemoveAt(0);
        TryCreateNext(x);
    }
    protected void NewLevel() {
        objects = new SortedList(100);
    }
    protected void SetObjects(SceneInfo si) {
        if(si != null && si.Valid) {
            // Replaces the whole queue; sceneWidth is later used as the loop shift.
            si.GetObjectsForLevel(out objects, offset);
            Console.Print("Setted " + objects.Count + " objects to mission-buffer", GetType().Name);
            sceneWidth = si.RealSize.x;
        } else {
            Debug.LogError("Can't get objects of null scene!");
            objects = new SortedList();
        }
    }
    protected Vector2 GetBounds(SceneInfo si, float offset = 0f, float squeeze = 1f) {
        var bounds = Vector2.zero;
        if(si != null) {
            squeeze = 1f - squeeze;
            // Example: offset 100, Left -10, squeeze 1 gives 100 + 0 - 10 = 90. With squeeze 0 it
            // gives 100.
            bounds.x = offset + Mathf.Abs(si.Left) * squeeze - Mathf.Abs(si.Left);
            bounds.y = bounds.x + si.RealSize.x;
        }
        return bounds;
    }
    /// <summary>
    /// Appends a scene's records starting at offset and returns where the next scene should begin.
    /// Example: offset 0, RealSize.x 50, Left -5, Right 5, squeeze 1 gives 40, and every record
    /// shifts left by 5.
    /// </summary>
    protected float AddObjects(SceneInfo si, float offset = 0f, float squeeze = 1f) {
        var res = offset;
        if(si != null) {
            res += si.RealSize.x;
            List<SceneInfo.PlayObjectInfo> sobjects = null;
            si.GetObjectsForSurvival(out sobjects, offset);
            if(sobjects != null && sobjects.Count > 0) {
                var correct = new Vector2(Mathf.Abs(si.Left), Mathf.Abs(si.Right)) * squeeze;
                res = res - (correct.x + correct.y);
                for(int i = 0; i < sobjects.Count; i++) {
                    var s = sobjects[i];
                    s.pos.x -= correct.x;
                    s.target -= correct.x;
                    sobjects[i] = s;
                }
            }
            if(objects == null)
                objects = new SortedList(100);
            for(int i = 0; i < sobjects.Count; ++ i) {
                var obj = sobjects[i];
                // When a key is already taken, x is nudged upward. Each nudge starts with the
                // smallest step and uses a larger step only if float precision leaves x unchanged.
                // This repeats until the key is unique, because SortedList.Add throws on a
                // duplicate key.
                if (objects.ContainsKey(obj.pos.x)) {
                    do {
                        var x = obj.pos.x;
                        obj.pos.x += 0.0001f;
                        if(x == obj.pos.x) {
                            x = obj.pos.x;
                            obj.pos.x += 0.001f;
                            if(x == obj.pos.x) {
                                x = obj.pos.x;
                                obj.pos.x += 0.01f;
                                if(x == obj.pos.x) {
                                    x = obj.pos.x;
                                    obj.pos.x += 0.1f;
                                    if(x == obj.pos.x) {
                                        x = obj.pos.x;
                                        obj.pos.x += 1f;
                                    }
                                }
                            }
                        }
                    } while(objects.ContainsKey(obj.pos.x));
                }
                objects.Add(obj.pos.x, obj);    
            }
        }
        return res;
    }
    #endregion
}
