/*
 * Handles a share button whose click resets its scale and passes two share strings to
 * ElsarexAndroidPlugin.ShareToWeiXin. Both strings embed the survival score saved under the
 * LEVEL_SURVIVAL + "/" + 0 key, which defaults to 0.
 */
using UnityEngine;

public class MKWeixinButton : LBButton {
	public override void Click(){
		Out();
		ElsarexAndroidPlugin.Instance.ShareToWeiXin("体验最恶搞跑酷！《天天跳羊羊》\n我的成绩是"+ PlayerPrefsWrapper.GetInt(Constants.LEVEL_SURVIVAL + "/" + 0, 0) +"！来挑战我吧！",
										   "看起来温顺可爱的绵羊居然是毁灭世界的罪魁祸首！ 而唯一可以拯救这个世界的英雄珀尔修斯居然是一个穿着裤衩的大叔！体验最恶搞的跑酷！《天天跳羊羊》我的成绩是"+ PlayerPrefsWrapper.GetInt(Constants.LEVEL_SURVIVAL + "/" + 0, 0) +"！快来挑战我吧！"
										   );
	}
	
	public void SetScale(float scale){
		
	}
	
	public void SetBadgeValue(float f){
		
	}

	public override void Down(){
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
}
