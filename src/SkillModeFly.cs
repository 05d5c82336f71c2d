/*
 * Each frame, when skillType is 5, moves the object along its local negative Y at flySpeed units
 * per second; other types are not moved. Trigger contacts are matched to walls by the "Wall" tag
 * and then switched on skillType.
 */
using UnityEngine;

public class SkillModeFly : MonoBehaviour//技能模型飞
{
    public int skillType;
    public Actor actor;

    public float flySpeed=10f;
    void Update()
    {
        YouQiTongModeFly();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Wall"))
        {
            switch (skillType)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
            }
        }
    }
    void YouQiTongModeFly() {
        if (skillType==5)//油气桶特效
        {
            // Multiplying by Time.deltaTime keeps speed frame-rate independent; at 50 fps with
            // flySpeed 10, each frame moves 0.2 units.
            transform.Translate(-Vector3.up*Time.deltaTime* flySpeed);
        }
    }
}
