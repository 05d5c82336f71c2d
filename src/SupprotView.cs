/*
 * Screen marker for a car. Start builds a name label and an arrow under the battle panel's
 * SupportView and reads the visible box from its leftTop child. Each LateUpdate after the game
 * starts projects the car into that box. Inside the box, the label floats 50 units above the car.
 * Outside it, the arrow sits on the clamped box edge and points along the direction from the
 * player car's screen point.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
/// <summary>
/// 商务图标跟随玩家车和指向玩家车辆的箭头
/// </summary>
public class SupprotView : MonoBehaviour
{
    public Sprite img;
    private GameObject carName;             
    private GameObject arrow;            
    private RectTransform supportView;   
    private Camera uiCamera;          			
    public string nameTxt;                   

    private float time;
    private float arrowWidth;
    private float arrowHeight;
    private float leftTopY;
    private float leftTopX;
    private GameObject player;

    private float upTopZ;

    void Start()
    {
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        supportView = uiCamera.transform.parent.Find("DialogRoot/NormalUI/BattlePanel/SupportView").transform as RectTransform;
        carName = Object.Instantiate(Resources.Load<GameObject>("Prefabs/SceneUI/Name"), supportView);
        carName.SetActive(false);
        carName.transform.position = Vector3.zero;
        arrow = Object.Instantiate(Resources.Load<GameObject>("Prefabs/SceneUI/Arrow"), supportView);
        arrow.SetActive(false);
        arrow.transform.position = Vector3.zero;
        Text txt = carName.GetComponent<Text>();
        txt.text = nameTxt;
        // Green for the player's own car, found by the same name the player lookup uses; red for
        // others.
        if (transform.name == (AccountData.gamePlayerCarName + AccountData.playerCurCarIndex))
            txt.color = Color.green;
        else
            txt.color = Color.red;
        arrow.GetComponent<Image>().sprite = img;

        arrowWidth = arrow.GetComponent<RectTransform>().rect.width;
        arrowHeight = arrow.GetComponent<RectTransform>().rect.height;

        // leftTop's local position, signs dropped, gives the half-width and half-height of a box
        // centred on supportView's origin.
        GameObject leftTopObj = supportView.transform.Find("leftTop").gameObject;
        leftTopY = leftTopObj.transform.localPosition.y;
        leftTopX = leftTopObj.transform.localPosition.x;

        if (player == null)
            player = GameObject.Find(AccountData.gamePlayerCarName + AccountData.playerCurCarIndex);
    }

    void LateUpdate()
    {
        if (!Singleton<GameData>.Instance.IsStart)
            return;

        time += Time.deltaTime;
        if (time > 1 && gameObject != null)
        {
            time = 0;
        }
        if (gameObject != null)
            UpdateView();
        
    }

    void UpdateView()
    {
        
        // World position goes through the main camera to screen pixels, then into supportView's
        // local space via uiCamera; if that fails nothing changes this frame.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(supportView, Camera.main.WorldToScreenPoint(transform.position), uiCamera, out Vector2 pos))
        {
            if (Mathf.Abs(pos.x) > Mathf.Abs(leftTopX) || Mathf.Abs(pos.y) > Mathf.Abs(leftTopY))
            {
                carName.gameObject.SetActive(false);
                arrow.gameObject.SetActive(false);
            }
            else
            {
                carName.gameObject.SetActive(true);
                carName.transform.localPosition = new Vector3(pos.x, pos.y + 50);
            }

            // Clamps to the box edge: with leftTop at (-500, 300), pos (-800, 420) becomes (-500,
            // 300), the top-left corner.
            if (Mathf.Abs(pos.x) > Mathf.Abs(leftTopX))
            {
                pos.x = pos.x >= 0 ? Mathf.Abs(leftTopX) : -Mathf.Abs(leftTopX);
            }
            if (Mathf.Abs(pos.y) > Mathf.Abs(leftTopY))
            {
                pos.y = pos.y >= 0 ? Mathf.Abs(leftTopY) : -Mathf.Abs(leftTopY);
            }

            // When the player is at z ≥ yPosUpZ, a marker pinned to the top edge moves to the
            // bottom edge. upTopZ only ever holds such values, so without a player object the flip
            // applies once that zone was reached.
            if (player != null)
            {
                if (player.transform.position.z >= AccountData.yPosUpZ)
                {
                    upTopZ = player.transform.position.z;
                    if (pos.y == Mathf.Abs(leftTopY))
                    {
                        pos.y = -Mathf.Abs(leftTopY);
                    }
                }
            }
            else if (upTopZ >= AccountData.yPosUpZ)
            {
                if (pos.y == Mathf.Abs(leftTopY))
                {
                    pos.y = -Mathf.Abs(leftTopY);
                }
            }

            // The arrow appears only while this car's z stays within 10 of the safe-zone bounds:
            // with bounds 50 and -50, z=58 shows it and z=61 hides it.
            if (transform.position.z > AccountData.yPosUpZ + 10 ||
                transform.position.z < AccountData.yPosDownZ - 10)
            {
                arrow.gameObject.SetActive(false);
            }
            else
            {
                arrow.gameObject.SetActive(true);
            }

            arrow.transform.localPosition = pos;
            Vector2 targetPos = pos;
            // Player at (0, 0) and marker at (500, 0) turns the sprite's up axis to the right, a
            // -90° turn about z.
            if (player != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(supportView, Camera.main.WorldToScreenPoint(player.transform.position), uiCamera, out Vector2 myPos))
            {
                Vector2 targetdir = targetPos - myPos;
                arrow.transform.rotation = Quaternion.FromToRotation(from, targetdir);
            }
            
            if (carName.gameObject.activeSelf)
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        if (arrow != null)
            arrow.gameObject.SetActive(false);
        // Both objects live under supportView, not under this car, so they would outlive it unless
        // destroyed here.
        Destroy(carName);
        Destroy(arrow);
    }
    private Vector2 from = Vector2.up;  
}
