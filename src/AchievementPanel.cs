/*
 * Builds the achievement screen. On Start it subscribes its gold and diamond text updaters to the
 * DelegateMgr singleton, shows the current AccountData totals, and makes the back button close the
 * panel and return to the main panel. It then loads three prefabs and spawns one achievement row
 * per Table_achievement entry. Each row gets its index plus the shared target points, start point
 * and coin and diamond prefabs, so rewards can fly toward this panel's counters.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using UnityEngine.Events;

public class AchievementPanel : BaseUI
{
    public Button backBtn;
    public Transform parentObj;
    public Text goldTxt;
    public Text diamondTxt;

    public Transform goldTargetPoint;
    public Transform dialmondTargetPoint;
    public GameObject goldFromPoint;

    private GameObject goldPrefab;
    private GameObject dialmondPrefab;

    private GameObject prefab;

    protected override void Start()
    {
        Singleton<DelegateMgr>.Instance.updateGoldTxt_AchievementPanel += UpdateGoldTxt;
        Singleton<DelegateMgr>.Instance.updateDiamondTxt_AchievementPanel += UpdateDiamondTxt;
        goldTxt.text = AccountData.gold.ToString();
        diamondTxt.text = AccountData.diamondNum.ToString();
        backBtn.onClick.AddListener(()=> {
            Singleton<UIMgr>.Instance.CloseUI(this.gameObject);
            Singleton<DelegateMgr>.Instance.backToMainPanel();
        });

        // The prefabs must be loaded before InitPanel runs, because each row is handed these
        // references as it is created.
        prefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/AchievementPrefab");
        goldPrefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/GoldPrefab");
        dialmondPrefab = Resources.Load<GameObject>("Prefabs/UIPrefabs/DiamondPreafb");
        InitPanel();
    }
    private void InitPanel() {
        for (int i = 0; i < Table_achievement.data.Count; i++)
        {
            var achieve = GameObject.Instantiate(prefab, parentObj);
            var achi = achieve.GetComponent<AchievePrefab>();
            
            achi.index = i;
            achi.goldTargetPoint = goldTargetPoint;
            achi.dialmondTargetPoint = dialmondTargetPoint;
            achi.goldPrefab = goldPrefab;
            achi.dialmondPrefab = dialmondPrefab;
            achi.goldFromPoint = goldFromPoint;
            // The coin animation on each row is parented to this panel, not to the scrolling row
            // container.
            achieve.GetComponent<FlyCoinAni>().parent = this.gameObject;
        }
    }
    private void UpdateGoldTxt(int goldNum) {
        goldTxt.text = goldNum.ToString();
    }
    private void UpdateDiamondTxt(int diamondNum)
    {
        diamondTxt.text = diamondNum.ToString();
    }

}
