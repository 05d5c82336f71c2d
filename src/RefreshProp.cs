/*
 * Spawns a skill pickup at each serialized position once AccountData.startCreatObstacle becomes
 * true after the component is enabled. It also respawns a pickup ten seconds after
 * RefreshPropState is called with that pickup's name. Each pickup is named "<slot>_<prefabName>",
 * so the slot can be read back from the name to find its stored position. The prefab is chosen by
 * picking a random entry from AccountData.GetUnlockKillIndex and using it as an index into
 * allSkillProps.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RefreshProp:MonoBehaviour //道具生成
{
    /// <summary>
    ///所有道具1：护盾2：地雷3：到弹4：加速5：减速传送门6：碰撞传送门 7:持续减速道具
    /// </summary>
    public GameObject[] allSkillProps;//技能道具集合
    string skillPath = "Prefabs/SkillProps/New/SkillProp_" + 0;//道具初始路径

    /// <summary>
    /// Keyed by slot index, the same number that prefixes each spawned pickup's name.
    /// </summary>
    private Dictionary<int, Vector3> allProps = new Dictionary<int, Vector3>();//道具位置集合
    private Dictionary<int, Vector3> allPropInitScale = new Dictionary<int, Vector3>();//道具初始大小集合

    [SerializeField]
    private List<Vector3> postion;//位置集合

    /// <summary>
    /// Makes Update start spawning only once per enable; OnEnable clears it so re-enabling spawns a
    /// fresh set.
    /// </summary>
    bool startIs=false;
    private void OnEnable()
    {
        startIs = false;
    }
    void Update() {
        if (!startIs&& AccountData.startCreatObstacle)
        {
            startIs = true;
            StartCreatProp();
        }
    }
    /// <summary>
    ///开始生成道具
    /// </summary>
    void StartCreatProp()
    {
        for (int i = 0; i < postion.Count; i++)
        {
            // Integer Random.Range excludes its maximum, so each unlocked entry can be picked; the
            // list must be non-empty for the lookup to succeed.
            List<int> unLockKillIndex = AccountData.GetUnlockKillIndex();
            int randomUnLockIndex = UnityEngine.Random.Range(0, unLockKillIndex.Count);
            int unLockIndex = unLockKillIndex[randomUnLockIndex];


            int propIndex = UnityEngine.Random.Range(0, 7);
            propIndex = unLockIndex;
            //随机产生道具
            var go = Instantiate(allSkillProps[propIndex]);
            go.name = i.ToString() + "_" + allSkillProps[propIndex].name;
            go.transform.SetParent(transform, false);
            go.transform.localScale = allSkillProps[propIndex].transform.localScale;
            go.transform.position = postion[i];
            Vector3 scale = allSkillProps[propIndex].transform.localScale;
            // The scale is zeroed and then tweened to the prefab's scale over one second, so
            // pickups grow in rather than popping.
            go.transform.localScale = Vector3.zero;
            go.transform.DOScale(scale, 1);
            allProps[i] = go.transform.position;
            allPropInitScale[i] = go.transform.localScale;
        }
    }
    /// <summary>
    /// 刷新道具  通过控制道具的名字，来删除道具 并创建新的道具
    /// </summary>
    public void RefreshPropState(string name) {
        // A name such as "3_SkillProp_2" yields slot 3; names without a numeric prefix, or slots
        // never spawned, are ignored.
        if (Int32.TryParse(name.Split('_')[0],out int index))
        {
            if (allProps.ContainsKey(index))
            {
                #region 刷新道具
                var pos = allProps[index];
                var scale = allPropInitScale[index];
                int propIndex=UnityEngine.Random.Range(0,7);

                List<int> unLockKillIndex = AccountData.GetUnlockKillIndex();
                int randomUnLockIndex = UnityEngine.Random.Range(0, unLockKillIndex.Count);
                int unLockIndex = unLockKillIndex[randomUnLockIndex];


                propIndex =unLockIndex;
                // The respawn keeps the same slot index after a ten-second wait, so the new
                // pickup's name still maps back to this position.
                StartCoroutine(SettingPropState(pos,scale,propIndex,10,index));
                #endregion
            }
        }
    }
    /// <summary>
    /// Waits waitTime seconds, then spawns skillIndex at pos with a 0.2-second grow-in; passing -1
    /// skips spawning.
    /// </summary>
    IEnumerator SettingPropState(Vector3 pos, Vector3 propScale, int skillIndex = -1, float waitTime = 0, int index = 0)
    {
        yield return new WaitForSeconds(waitTime);
        if (skillIndex!=-1)//如果删除了道具  则新生产道具
        {
            var go = Instantiate(allSkillProps[skillIndex]);
            go.name = index.ToString() + "_" + allSkillProps[skillIndex].name;
            go.transform.SetParent(transform, false);
            go.transform.position = pos;
            go.SetActive(true);
            go.transform.localScale = Vector3.zero;

            // The prefab's own scale replaces the passed-in scale as the tween target.
            propScale = allSkillProps[skillIndex].transform.localScale;
            go.transform.DOScale(propScale, 0.2f);
            StopCoroutine(SettingPropState(Vector3.zero, Vector3.zero));
        }
    }

}
