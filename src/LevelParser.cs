/*
 * Turns a freshly loaded level hierarchy into gameplay setup by recognising marker objects from
 * substrings of their lowercased names. setupLevel first strips render-only objects and, depending
 * on play mode and quality, the "dynamic" subtree. It then walks the whole root depth-first
 * through iterate and sorts the intro, replay and lap point lists by name. Most handlers work on
 * the marker's parent: they add a collider, tag or layer, remove its renderer and MeshFilter so it
 * stays invisible, register it with GameController and destroy the marker. setupCheckpoints only
 * sees CheckPoint components already in the scene, such as those setupCheckPoint adds during
 * iterate, so it belongs after setupLevel.
 */
#region Imports
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#endregion

public class LevelParser : MonoBehaviour
{
    private static Comparison<CheckPoint> cb;

    #region Functions for Constants
    /// <summary>
    /// Names of objects that keep their GameObject and other components but lose their renderer and
    /// MeshFilter at level setup.
    /// </summary>
    private static string[] arRuntimeInvisible =
    {
        "OBJ_LMw_Render"
    };
    #endregion

    #region Public Functions
    /// <summary>
    /// Prepares the level in a fixed order: strip invisible-at-runtime meshes, drop the dynamic
    /// subtree if required, parse every node, then sort the registered point lists.
    /// </summary>
    public void setupLevel()
    {	
		//find our level
        Transform environment = GameObject.Find("environment").transform;	
		if(!environment)
            Debug.Log("Parser cannot find level!");

        // Parsing starts at the top-level ancestor, so siblings of "environment" under the same
        // root are parsed as well.
        environment = environment.root;

        RemoveRuntimeInvisibles();
        // Multiplayer always drops the dynamic subtree; other modes drop it only when the quality
        // settings report no dynamic objects.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            // DestroyImmediate removes the subtree at once. A deferred Destroy would leave it in
            // place for the iterate call below, which would still build rigidbodies and colliders
            // inside it.
            RemoveDynamic(environment, true);
        }
        else
        {
            RemoveDynamic(environment, !QUALITY_SPECS.HasDynamicObjects());
        }

        this.iterate(environment);

		//make sure our intro point list is sorted
		ArrayList ar = GameController.GetInstance().IntroPointList;
		// Sorting is by case-insensitive name, so point order follows level naming, for example
		// "cam_01" before "CAM_02".
		ar.Sort(new GameObjectSorter());

		ar = GameController.GetInstance().ReplayPointList;
		ar.Sort(new GameObjectSorter());

		ar = GameController.GetInstance().LapPointList;
		ar.Sort(new GameObjectSorter());
    }

    /// <summary>
    /// GameObject.Find returns at most one active object per name, so a duplicate name only has its
    /// first match stripped.
    /// </summary>
    private void RemoveRuntimeInvisibles()
    {
        for (int i = 0; i < arRuntimeInvisible.Length; ++i)
        {
            GameObject go = GameObject.Find(arRuntimeInvisible[i]);
            if (go)
            {
                Destroy(go.renderer);
                if (go.GetComponent<MeshFilter>())
                {
                    Destroy(go.GetComponent<MeshFilter>());
                }
            }
        }
    }

    // remove dynamic objects if user has selected low graphics
    private void RemoveDynamic(Transform rootT, bool removeIt)
    {
        if (removeIt)
        {
            GameObject go = GameUtil.FindChildByName(rootT.gameObject, "dynamic");
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Links all CheckPoint components into a bidirectional route in name order, gives each a
    /// trackDirection and passes the list to the AI path. Split checkpoints (non-zero splitId) form
    /// alternate branches that rejoin the main route.
    /// </summary>
    public void setupCheckpoints()
    {
        //parse out our check points
        CheckPoint[] cpa = FindObjectsOfType(typeof(CheckPoint)) as CheckPoint[];

        //sort our checkpoint array
        List<CheckPoint> listCheckPoint = new List<CheckPoint>(cpa);

        // Plain string comparison without numeric awareness: "cp_10" sorts before "cp_9", so
        // numbering needs zero padding.
        listCheckPoint.Sort(delegate(CheckPoint lhs, CheckPoint rhs)
            { return new CaseInsensitiveComparer().Compare(lhs.name, rhs.name); });

        //set up bi-directional path
        CheckPoint prev = null;
        // Carried across iterations. The loop stops at Count - 2, so the last checkpoint gets no
        // nextCheckPoint or trackDirection, and lists of 0 or 1 skip linking entirely.
        CheckPoint next = null;


        //NOTE: first pass just links the list of main route checkpoints, but leaves the alt route (split edges b) up
        //to the outer second pass loop to find

        for (int i = 0; i < listCheckPoint.Count - 1; i++)
        {
            prev = listCheckPoint[i];

            // Scans forward to the first later checkpoint whose splitId equals prev's or is 0,
            // falling back to the last checkpoint. With splitIds [0,1,1,2,2,0], index 1 links to
            // index 2, while index 2 skips branch 2 and links to index 5.
            if (prev.IsSplitCheckpoint())
            {
                // find the next sequential splitId that is not in the same group
                for (int j = i + 1; j < listCheckPoint.Count; j++)
                {
                    next = listCheckPoint[j];

                    if (next.splitId == prev.splitId)
                    {
                        break;                  // this next is not the start of the next split checkpoint group, go find it
                    }

                    if (next.splitId == 0)
                    {
                        break;                  // next is sequential and 0, we don't need to connect the alt checkpoint groups
                    }
                }
            }
            else
            {
                next = listCheckPoint[i + 1];
            }

            // Null only when no earlier iteration linked into this checkpoint, e.g. the first
            // entry or a branch start that a split jump passed over. It then searches backward for
            // the same splitId or 0, and falls back to index 0. In [0,1,1,2,2,0], index 3 gets
            // index 0 as its predecessor.
            if (prev.prevCheckpoint == null)
            {
                CheckPoint prev2 = null;
                // find the previous sequential splitId
                for (int j = i - 1; j >= 0; j--)
                {
                    prev2 = listCheckPoint[j];

                    if (prev2.splitId == prev.splitId)
                    {
                        break;
                    }

                    if (prev2.splitId == 0)
                    {
                        break;
                    }
                }

                prev.prevCheckpoint = prev2;
            } 

            prev.nextCheckPoint = next;
            // A later link overwrites an earlier one: in the example, index 5 first gets prev 2,
            // then prev 4.
            next.prevCheckpoint = prev;

            // At a branch entry the direction aims at the midpoint of both branch starts. The
            // mate's name is next's name with every "_a" replaced by "_b", compared
            // case-sensitively.
            if(prev.IsAtSplitEdge() && prev.nextCheckPoint.IsSplitCheckpoint())
            {
                // if this is an edge we use a blend of track + mate for direction
                // search the list to find the "mate"
                for (int j = i + 1; j < listCheckPoint.Count; j++)
                {
                    CheckPoint mate = listCheckPoint[j];

                    if (mate.name.Equals(prev.nextCheckPoint.name.Replace("_a", "_b"))) 
                    {
                        // Example: prev at (0,0,0), next at (10,0,2), mate at (10,0,-2) gives
                        // midpoint (10,0,0) and direction (1,0,0). With no matching mate, the old
                        // trackDirection stays.
                        prev.trackDirection = (((next.transform.position + mate.transform.position) / 2.0f) - prev.transform.position).normalized;
                    }
                }
            }
            else if (next.number != prev.number + 1 && prev.prevCheckpoint != null)
            {
                prev.trackDirection = prev.prevCheckpoint.trackDirection;
            }
            else
            {
                prev.trackDirection = (next.transform.position - prev.transform.position).normalized;
            }
        }

        // The AI path is only created for a non-empty list.
        if (listCheckPoint.Count > 0)
            AIPathController.GetInstance().AddNewAIPath(listCheckPoint);
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Every test runs independently, so one name can fire several handlers. Handlers use the
    /// deferred Destroy, so the children loop below still visits nodes scheduled for removal.
    /// </summary>
    private void iterate(Transform t)
    {
        string sName = t.name.ToLower();

        if (sName.IndexOf("replay_camera") > -1)
        {
            setupReplayPoint(t);
        }
        if (sName.IndexOf("preview_camera") > -1)
        {
            setupIntroPoint(t);
        }
        if (sName.IndexOf("spawn_location") > -1)
        {
            setupSpawnPoint(t);
        }
        // Both spellings of railing are accepted.
        if (sName.IndexOf("railing_") > -1 || sName.IndexOf("railling_") > -1)
        {
            setupRailing(t);
        }
        if (sName.ToLower().Contains("sun_") && sName.ToLower().Contains("_mesh"))
        {
            setupSun(t);
        }
        if (sName.ToLower().Contains("extra_trees"))
        {
            setupExtraTrees(t);
        }
        if (sName.ToLower().Contains("extra_crowd"))
        {
            setupExtraCrowd(t);
        }
        if (sName.ToLower().Contains("extra_glows"))
        {
            setupExtraGlows(t);
        }

        if (sName.IndexOf("checkpoint_trigger") > -1)
        {
            setupCheckPoint(t);
        }

        //has gone off bottom of track
        if (sName.IndexOf("stopfall_trigger") > -1)
        {
            // Removes the marker's whole parent, including its siblings, at the end of the frame.
            Destroy(t.parent.gameObject);
        }

        if (sName.IndexOf("zone_trigger") > -1)
        {
            // The parent becomes a trigger raised 0.5 units. Layer 13 overrides the 10 or 25 that
            // createMeshCollider set.
            MeshCollider meshCollider = createMeshCollider(t);
            meshCollider.isTrigger = true;
            meshCollider.gameObject.transform.position += new Vector3(0, 0.5f, 0);
            t.parent.gameObject.layer = 13;
        }

        if (sName.IndexOf("ditch_trigger") > -1)
        {
            MeshCollider meshCollider = createMeshCollider(t);
            meshCollider.isTrigger = true;
            meshCollider.gameObject.transform.position += new Vector3(0, 0.5f, 0);
            // Same as the zone trigger, but on layer 18.
            t.parent.gameObject.layer = 18;
        }

        if (sName.IndexOf("status_trigger") > -1)
        {
            setupLapPoint(t);
        }

        if (sName.IndexOf("box_collider") > -1)
        {
            createBoxCollider(t);
        }
        if (sName.IndexOf("rigidbody_light") > -1)
        {
            setupLightRB(t);
        }
        if (sName.IndexOf("rigidbody_medium") > -1)
        {
            setupMediumRB(t);
        }
        if (sName.IndexOf("rigidbody_heavy") > -1)
        {
            setupHeavyRB(t);
        }

        if (sName.IndexOf("mesh_collider") > -1)
        {
            createMeshCollider(t);
        }

        // These tests require the prefix, unlike the substring tests above.
        if (sName.StartsWith("flare_collider")) 
        {
            createFlareCollider(t);
        }

        if (sName.StartsWith("camera_collider")) 
        {
            createCameraCollider(t);
        }

        // for reverb zone
        if (sName.StartsWith("reverb_"))
        {
            createReverbTrigger(t);
        }

        //new for terrain collider
        if (sName.StartsWith("terrain_type"))
        {
            createTerrain(t);
        }

        // Any name containing "start_01" matches, including "start_010".
        if (sName.IndexOf("start_01") > -1)
        {
            parseStartPosition1(t);
        }

        if (sName.IndexOf("start_02") > -1)
        {
            parseStartPosition2(t);
        }
        
        // Any name containing "task" counts as a tutorial task node.
        if(sName.Contains("task"))
        {
            setupTutorialTask(t);
        }

        // Recurses depth-first into every child after this node's handlers have run.
        foreach (Transform child in t)
        {
            iterate(child);
        }
    }
    //NOTE: tutorial task is every objet contained in the node of task_0X
    private void setupTutorialTask(Transform t)
    {
        // Nodes with fewer than two children are ignored. Child names are matched
        // case-sensitively, a later match overwrites an earlier one, and a name holding two
        // keywords fills both slots.
        if (t.childCount <= 1)
            return;

        TutorialEvent tutorialEvent = new TutorialEvent();

        foreach (Transform child in t)
        {
            if (child.name.Contains("camera1"))
            {
                tutorialEvent.cam1 = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("camera2"))
            {
                tutorialEvent.cam2 = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("camera3"))
            {
                tutorialEvent.cam3 = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("start"))
            {
                tutorialEvent.start = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("finish"))
            {
                tutorialEvent.end = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("endglow"))
            {
                tutorialEvent.endGlow = child.gameObject;
                configTutorialNode(child);
            }

            if (child.name.Contains("replay"))
            {
                tutorialEvent.followNode = child.gameObject;
                configTutorialNode(child);
            }
        }

        // Appends the event to the list returned by GameController.
        List<TutorialEvent> listTutorialEvent = GameController.GetInstance().GetTutotialTaskList();
        listTutorialEvent.Add(tutorialEvent);
    }

    /// <summary>
    /// The BoxCollider is added while the mesh is still present so it fits the mesh bounds; the
    /// visuals are removed afterwards.
    /// </summary>
    private void configTutorialNode(Transform t)
    {
        t.gameObject.AddComponent<BoxCollider>();
        t.gameObject.tag = "tutorial";
        t.gameObject.layer = 25;
        t.gameObject.collider.isTrigger = true;

        if (t.renderer)
            GameObject.Destroy(t.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.GetComponent<MeshFilter>());
    }


    /// <summary>
    /// Converts the parent into a light physics prop: mass 1, drag 1, on layer 20 with tag
    /// "collision". Registration as a dynamic object precedes the marker's removal.
    /// </summary>
    private void setupLightRB(Transform t)
    {
        t.parent.gameObject.AddComponent(typeof(BoxCollider));
        t.parent.gameObject.AddComponent(typeof(TransformResetter));
        t.parent.gameObject.tag = "collision";
        t.parent.gameObject.layer = 20;
        t.parent.gameObject.AddComponent(typeof(Rigidbody));
        t.parent.rigidbody.mass = 1;
        t.parent.rigidbody.drag = 1;
        
        // Thresholds of 5 plus the Sleep call keep the prop still until something disturbs it.
        t.parent.rigidbody.sleepVelocity = 5;
        t.parent.rigidbody.sleepAngularVelocity = 5;
        t.parent.rigidbody.Sleep();
        GameController.GetInstance().AddDynamicObject(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Same as the light prop, but with mass 100 and drag 0.5.
    /// </summary>
    private void setupMediumRB(Transform t)
    {
        t.parent.gameObject.AddComponent(typeof(BoxCollider));
        t.parent.gameObject.AddComponent(typeof(TransformResetter));
        t.parent.gameObject.tag = "collision";
        t.parent.gameObject.layer = 20;
        t.parent.gameObject.AddComponent(typeof(Rigidbody));
        t.parent.rigidbody.mass = 100;
        t.parent.rigidbody.drag = 0.5f;

        t.parent.rigidbody.sleepVelocity = 5;
        t.parent.rigidbody.sleepAngularVelocity = 5;
        t.parent.rigidbody.Sleep();
        GameController.GetInstance().AddDynamicObject(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Same setup with mass 5 and drag 1; the Rigidbody is added before the collider here.
    /// </summary>
    private void setupHeavyRB(Transform t)
    {
        t.parent.gameObject.AddComponent(typeof(Rigidbody));
        t.parent.gameObject.AddComponent(typeof(BoxCollider));
        t.parent.gameObject.AddComponent(typeof(TransformResetter));
        t.parent.gameObject.tag = "collision";
        t.parent.gameObject.layer = 20;
  
        t.parent.rigidbody.mass = 5;
        t.parent.rigidbody.drag = 1;

        t.parent.rigidbody.sleepVelocity = 5;
        t.parent.rigidbody.sleepAngularVelocity = 5;
        t.parent.rigidbody.Sleep();
        GameController.GetInstance().AddDynamicObject(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Keeps the parent as an invisible replay camera point, tagged "replayCam" on layer 15. The
    /// marker child is removed.
    /// </summary>
    private void setupReplayPoint(Transform t)
    {
        t.parent.gameObject.tag = "replayCam";

        t.parent.gameObject.layer = 15;

        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameController.GetInstance().AddReplayPoint(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Registers the parent as an invisible intro point; the point list is sorted later in
    /// setupLevel.
    /// </summary>
    private void setupIntroPoint(Transform t)
    {
        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameController.GetInstance().AddIntroPoint(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Registers the parent as an invisible spawn point and removes the marker.
    /// </summary>
    private void setupSpawnPoint(Transform t)
    {
        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameController.GetInstance().AddSpawnPoint(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }
	
	/// <summary>
	/// Unlike the collider handlers, these quality checks destroy the marker node itself, with its
	/// subtree, when the feature is off.
	/// </summary>
	private void setupRailing(Transform t) {
		if (!QUALITY_SPECS.HasRailingAlpha()) {
			GameObject.Destroy(t.gameObject);
		}
	}

    private void setupSun(Transform t)
    {
        if (!QUALITY_SPECS.HasSun())
        {
            GameObject.Destroy(t.gameObject);
        }
    }

    private void setupExtraTrees(Transform t)
    {
        if (!QUALITY_SPECS.HasExtraTrees())
        {
            GameObject.Destroy(t.gameObject);
        }
    }

    private void setupExtraCrowd(Transform t)
    {
        if (!QUALITY_SPECS.HasExtraCrowd())
        {
            GameObject.Destroy(t.gameObject);
        }
    }

    private void setupExtraGlows(Transform t)
    {
        if (!QUALITY_SPECS.HasExtraGlows())
        {
            GameObject.Destroy(t.gameObject);
        }
    }


    /// <summary>
    /// Works on the node itself. Its first child's name, checked case-sensitively, renames the node
    /// to "rev_off" or "rev_on". That child also starts with "reverb_", so iterate later calls this
    /// method on it, and it returns early when the child is childless.
    /// </summary>
    private void createReverbTrigger(Transform t)
    {
        // make sure the zone has children ... 
        if (t.childCount <= 0)
        {
            return;
        }

        // Without reverb support no trigger is added, but the visuals are still stripped and the
        // layer is still set.
        if (QUALITY_SPECS.HasReverbSound())
        {
            BoxCollider bCollider = t.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
            bCollider.isTrigger = true;


            if (t.GetChild(0).name.StartsWith("reverb_off"))
            {
                t.gameObject.name = "rev_off";
            }
            else if (t.GetChild(0).name.StartsWith("reverb_on"))
            {
                t.gameObject.name = "rev_on";
            }
            else
            {
                Debug.LogError("Reverb zone has no off or on child !");
            }
        }

        if (t.renderer)
            GameObject.Destroy(t.renderer);

        if (t.GetComponent<MeshFilter>())
            GameObject.Destroy(t.GetComponent<MeshFilter>());
        t.gameObject.layer = 19;
    }

    /// <summary>
    /// The parent becomes an invisible trigger carrying a CheckPoint component, tagged "CheckPoint"
    /// on layer 12. These components are what setupCheckpoints later finds.
    /// </summary>
    private void setupCheckPoint(Transform t)
    {
        BoxCollider bCollider;

        bCollider = t.parent.gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
        bCollider.isTrigger = true;
        CheckPoint cp = t.parent.gameObject.AddComponent<CheckPoint>();
        t.parent.gameObject.tag = "CheckPoint";
        t.parent.gameObject.layer = 12;


        // remove the actual checkpoint mesh so we don't see it
        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());



        GameController.GetInstance().AddCheckPoint(cp);
        GameObject.Destroy(t.gameObject);
    }

    private void setupLapPoint(Transform t)
    {
        MeshCollider meshCollider;

        // Added while the MeshFilter still exists so the collider picks up the lap mesh; the
        // visuals are removed afterwards.
        meshCollider = t.parent.gameObject.AddComponent(typeof(MeshCollider)) as MeshCollider;
        meshCollider.isTrigger = true;
        t.parent.gameObject.layer = 21; //lap

        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameController.GetInstance().AddLapPoint(t.parent.gameObject);
        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Returns null and schedules the parent for removal when it is a stopfall node. Otherwise the
    /// parent gets a mesh collider on layer 25 if its name contains "wall" (case-sensitive), else
    /// layer 10.
    /// </summary>
    private MeshCollider createMeshCollider(Transform t)
    {
        if (t.parent.name.ToLower().Contains("stopfall"))
        {
            GameObject.Destroy(t.parent.gameObject);
            return null;
        }

        MeshCollider meshCollider;

        meshCollider = t.parent.gameObject.AddComponent(typeof(MeshCollider)) as MeshCollider;
        t.parent.gameObject.tag = "collision";


        if (t.parent.name.Contains("wall"))
        {
            t.parent.gameObject.layer = 25;
        }
        else
        {
            t.parent.gameObject.layer = 10;
        }

        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameObject.Destroy(t.gameObject);

        return meshCollider;
    }

    /// <summary>
    /// Invisible flare collider on layer 26, with no tag.
    /// </summary>
    private void createFlareCollider(Transform t) 
    {
        t.parent.gameObject.AddComponent<MeshCollider>();
        t.parent.gameObject.layer = 26;

        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Invisible camera collider on layer 30.
    /// </summary>
    private void createCameraCollider(Transform t) 
    {
        t.parent.gameObject.AddComponent<MeshCollider>();
        t.parent.gameObject.layer = 30;

        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// Destroy is deferred, so the MeshFilter still exists when the MeshCollider is added below.
    /// The raised trigger's tag comes from the parent name's suffix: "_snow" or "_snowdark" gives
    /// snow, "_road" gives road, anything else dirt.
    /// </summary>
    private void createTerrain(Transform t)
    {
        if(t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);
        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameObject.Destroy(t.gameObject);

        MeshCollider meshCollider = t.parent.gameObject.AddComponent<MeshCollider>();
        meshCollider.isTrigger = true;
        meshCollider.gameObject.transform.position += new Vector3(0, 0.5f, 0);
        t.parent.gameObject.layer = 31;
        if (t.parent.name.EndsWith("_snow") || t.parent.name.EndsWith("_snowdark"))
            meshCollider.tag = "snow";
        else if (t.parent.name.EndsWith("_road"))
            meshCollider.tag = "road";
        else
            meshCollider.tag = "dirt";
    }

    /// <summary>
    /// Plain solid box collider, tag "collision", layer 10.
    /// </summary>
    private void createBoxCollider(Transform t)
    {
        t.parent.gameObject.AddComponent<BoxCollider>();
        t.parent.gameObject.tag = "collision";
		t.parent.gameObject.layer = 10;


        if (t.parent.renderer)
            GameObject.Destroy(t.parent.renderer);

        if (t.parent.GetComponent<MeshFilter>())
            GameObject.Destroy(t.parent.GetComponent<MeshFilter>());

        GameObject.Destroy(t.gameObject);
    }

    /// <summary>
    /// The marker itself, not its parent, is stored as start position 2 and kept, with only its
    /// visuals removed.
    /// </summary>
    private void parseStartPosition2(Transform t)
    {
        GameController.GetInstance().StartPosition2 = t.gameObject;


        if (t.renderer)
            GameObject.Destroy(t.renderer);

        if (t.GetComponent<MeshFilter>())
            GameObject.Destroy(t.GetComponent<MeshFilter>());
    }

    /// <summary>
    /// Same as parseStartPosition2, storing start position 1.
    /// </summary>
    private void parseStartPosition1(Transform t)
    {
        GameController.GetInstance().StartPosition1 = t.gameObject;


        if (t.renderer)
            GameObject.Destroy(t.renderer);

        if (t.GetComponent<MeshFilter>())
            GameObject.Destroy(t.GetComponent<MeshFilter>());
    }

    /// <summary>
    /// Probes lap_0001_mesh, lap_0002_mesh and so on until the first missing name. With laps 1 and
    /// 2 present and 3 missing, it returns lap 2 and ignores any lap 4. It returns null when
    /// lap_0001_mesh is absent.
    /// </summary>
    public static GameObject getLastLap()
    {
        GameObject goCurrLap = null;
        GameObject goLastLap = null;

        int lapCount = 1;
        do
        {
            goCurrLap = GameObject.Find(string.Format("lap_{0:0000}_mesh", lapCount++));

            if (goCurrLap != null)
            {
                goLastLap = goCurrLap;
            }
        }
        while (goCurrLap != null);

        return goLastLap;
    }
    #endregion

    /// <summary>
    /// Compares two GameObjects by case-insensitive name; elements that are not GameObjects fail
    /// the cast. ArrayList.Sort is unstable, so equal names may end up in any order.
    /// </summary>
    public class GameObjectSorter : IComparer
    {
        int IComparer.Compare(System.Object x, System.Object y)
        {
            return ((IComparer)new CaseInsensitiveComparer()).Compare(((GameObject)x).name, ((GameObject)y).name);
        }
    }

    /// <summary>
    /// Same comparison for CheckPoint items. setupCheckpoints uses an equivalent inline delegate
    /// instead of this class.
    /// </summary>
    public class checkPointSorter : IComparer
    {
        int IComparer.Compare(System.Object x, System.Object y)
        {
            return ((IComparer)new CaseInsensitiveComparer()).Compare(((CheckPoint)x).name, ((CheckPoint)y).name);
        }

    }

}
