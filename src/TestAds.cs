/*
 * Test panel whose public methods each call one SDK wrapper feature (reward and full-screen ads,
 * login, account switch and bind, real-name checks, IDFA request) and log the callback results at
 * error level. Update reads ad readiness every frame and enables the reward and full-screen
 * buttons only while an ad is ready. The show methods check the same readiness again before they
 * show an ad.
 */
using ByteDance.Union;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    /// <summary>
    /// ShowVideoBtn and ShowFullScreenBtn must be assigned, because Update writes to them every
    /// frame and throws if either is missing; ShowSplashBtn is not touched.
    /// </summary>
    public Button ShowVideoBtn;
    public Button ShowSplashBtn;
    public Button ShowFullScreenBtn;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void ShowVideoAd()
    {
        // Checked again here because the button state only changes in Update, so a click can come
        // after the ad has stopped being ready.
        if (MelravanSdkUtils.IsRewardVideoAvailable())
        {
            MelravanSdkUtils.ShowRewardVideo((isReward, isJumpLink) =>
            {
                Debug.LogErrorFormat("ShowRewardVideo isReward = {0}, isJumpLink = {1}", isReward, isJumpLink);
            });

        }
        else
        {
            Debug.LogErrorFormat("ShowRewardVideo 激励视频广告没准备好！");
        }
    }

    public void ShowSplashAd()
    {
    }

    public void ShowFullScreen()
    {
        if (MelravanSdkUtils.IsShowFullScreenAdAvailable())
        {
            MelravanSdkUtils.ShowFullScreenAd((isJumpLink) =>
            {
                Debug.LogErrorFormat("ShowFullScreenAd, isJumpLink = {0}", isJumpLink);
            });
        }
        else
        {
            Debug.LogErrorFormat("ShowFullScreenAd 没准备好！");
        }
    }

    public void Login()
    {
        MelravanSdkUtils.AccountLogin((isSuc, result) =>
        {
            Debug.LogErrorFormat("Login isSuc = {0}", isSuc);
            // result is cast to LGUser only on success; on failure it is never read.
            if (isSuc)
            {
                var user = (LGUser) result;
                Debug.LogErrorFormat("OpenID = {0}, NickName = {1}", user.OpenID, user.NickName);
            }
        });
    }

    public void AccountSwitch()
    {
        MelravanSdkUtils.AccountSwitch((isSuc, result) =>
        {
            Debug.LogErrorFormat("Switch isSuc = {0}", isSuc);
            if (isSuc)
            {
                var user = (LGUser) result;
            }
        });
    }

    public void AccountBind()
    {
        MelravanSdkUtils.AccountBind((isSuc, result) =>
        {
            Debug.LogErrorFormat("Bind isSuc = {0}", isSuc);
            if (isSuc)
            {
                var user = (LGUser) result;
            }
        });
    }

    public void RealName()
    {
        MelravanSdkUtils.RealNameVerified((isSuc, isAdult) =>
        {
            Debug.LogErrorFormat("RealName isSuc = {0}", isSuc);
            if (isSuc)
            {
                Debug.LogErrorFormat("RealName isAdult = {0}", isAdult);
            }
            else
            {
                // The second callback argument means two things: the adult flag on success, and an
                // LGSDKBaseResult with error details on failure, which is why it is cast only in
                // this branch.
                LGSDKBaseResult result = (LGSDKBaseResult) isAdult;
                Debug.LogErrorFormat("ErrMsg = {0}, Errno = {1}", result.ErrMsg, result.Errno);
            }
        });
    }

    public void RealNameCheck()
    {
        MelravanSdkUtils.RealNameCheck((isSuc, isRealNameVerified, isAdult) =>
        {
            Debug.LogErrorFormat("RealNameCheck isSuc = {0}", isSuc);
            if (isSuc)
            {
                // The boxed arguments are cast to bool only when isSuc is true.
                Debug.LogErrorFormat("RealNameCheck isRealNameVerified = {0}, isAdult = {1}", (bool) isRealNameVerified,
                    (bool) isAdult);
            }
        });
    }


    public void IDFA()
    {
        MelravanSdkUtils.RequireIDFA((authorized) =>
        {
            Debug.LogErrorFormat("RequireIDFA = {0}", authorized);
        });
    }

    public void GetABTest()
    {
    }

    public void RecordStart()
    {
    }

    public void RecordEnd()
    {
    }
    
    public void RecordShare()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so the buttons follow ad readiness without any load callbacks.
        ShowVideoBtn.interactable = MelravanSdkUtils.IsRewardVideoAvailable();
        ShowFullScreenBtn.interactable = MelravanSdkUtils.IsShowFullScreenAdAvailable();
    }
}
