/*
 * Picks the platform adapter at startup: on Start it adds the component matching
 * GameData.Instance.partnerPlatform to its own GameObject. dl and wdj both get LengJingPlatform,
 * and an unmatched name adds nothing.
 */
using UnityEngine;

public class PlateformController : MonoBehaviour
{
    void Start()
    {
        initData();
    }


    private void initData()
    {
        // PlatformManager looks adapters up with Camera.main.GetComponent, so an adapter is only
        // found if this controller sits on the main camera's GameObject.
        string platform_name = GameData.Instance.partnerPlatform;
        if (platform_name == PlatformInfo.PLATFORM_DL)
        {
            this.gameObject.AddComponent<LengJingPlatform>();            
        }
        else if (platform_name == PlatformInfo.PLATFORM_WDJ)
        {
            this.gameObject.AddComponent<LengJingPlatform>();            
        }
        else if (platform_name == PlatformInfo.PLATFORM_QH)
        {
            this.gameObject.AddComponent<QiHooPlatform>();
        }
        else if (platform_name == PlatformInfo.PLATFORM_BD)
        {
            this.gameObject.AddComponent<BaiduPlatform>();
        }
        else if (platform_name == PlatformInfo.PLATFORM_UC)
        {
            this.gameObject.AddComponent<UCPlayform>();
        }
        else if (platform_name == PlatformInfo.PLATFORM_MI)
        {
            this.gameObject.AddComponent<MiPlatform>();
        }
        else if (platform_name == PlatformInfo.PLATFORM_YYB)
        {
            this.gameObject.AddComponent<YingYongBaoPlatform>();
        }
    }
}
