/*
 * Shows the signed-in user's profile (id, name, email, phone) and switches between read-only
 * labels (OriObjects) and edit inputs (InputObjects). The first instance shows placeholder text at
 * Start, and SetIDNameEmailAndMobile later fills in the real values. cantEdit records how many
 * contact fields are set, and BackToOri uses it to place or hide the edit button. SetToEdit opens
 * the inputs. SubmitEdit sends only the changed fields through Connect.ScurityCertificate and then
 * returns to the labels. The password and account edits go to SecondMenuMehods after the main menu
 * is removed.
 */
using UnityEngine;

public class UserInfoPanel : MonoBehaviour {
	//Panel Obj.
	public UILabel UserId;
	public UILabel UserName;
	public UILabel UserEmail;
	public UILabel UserPhoneNum;
	//Picture.
	public static string UserFaceUrl;
	//Hints Obj.
	public GameObject HintsLabel;
	//Edit Btn. 
	public GameObject EditBtn;
	public GameObject SubbmitBtn;
	//Obj array and scripts.
	public GameObject[] InputObjects;
	public GameObject[] OriObjects;
	public UIInput UserEmailInput;
	public UIInput UserPhoneNumInput;
	//Menu Methods.
	public MainmenuMethods MyMethods;
	//Local Instance.
	public static UserInfoPanel instance;
	/// <summary>
	/// 0 means no email or phone is set, 1 means one is set, and 2 means both are set.
	/// </summary>
	public int cantEdit;
    public UILabel EditPassWordLabel;

    //Initialize
	public void Start () {
		// InstantiateUserInfo runs before instance is assigned; only the first instance does
		// either.
		if(instance == null) {
			InstantiateUserInfo();
			instance = this;
		}
	}
	
	//Wait for data.
	public void WaitForData() {
		// Placeholder text stays until SetIDNameEmailAndMobile supplies data.
		UserId.text = "同步中...";
		UserName.text = "同步中...";
		UserEmail.text = "同步中...";
		UserPhoneNum.text = "同步中...";
	}
	
	//Turn back to original obj.
	public void BackToOri() {
		foreach(GameObject EditObj in InputObjects) {
			EditObj.SetActiveRecursively(false);
		}
		foreach(GameObject OriObj in OriObjects) {
			// This sets active only on the label object itself; the inputs above are switched
			// recursively.
			OriObj.active = true;
		}
		
		// 0 puts the edit button at x 250; 1 moves it to x 500 and hides the hint; 2 hides the
		// button. Any other value leaves the button as it was.
		switch(cantEdit) {
			case 0: {
				EditBtn.SetActiveRecursively(true);
				EditBtn.transform.localPosition = new Vector3(250, -240, 0);
				break;
			}
			case 1: {
				EditBtn.transform.localPosition = new Vector3(500, -240, 0);
				EditBtn.SetActiveRecursively(true);
				HintsLabel.active = false;
				break;
			}
			case 2: {
				EditBtn.SetActiveRecursively(false);
				break;
			}
		}
		SubbmitBtn.SetActiveRecursively(false);
		
	}
	
	//Instnatiate User Info.
	public void InstantiateUserInfo() {
		WaitForData();
		//Turn to user Info panel and hide the Edit Frame.
		foreach(GameObject EditObj in InputObjects) {
			EditObj.SetActiveRecursively(false);
		}
		foreach(GameObject OriObj in OriObjects) {
			OriObj.active = true;
		}
		EditBtn.SetActiveRecursively(false);
		SubbmitBtn.SetActiveRecursively(false);
	}
	
	//Edit Password Func *Top Level.
	public void EditPassWord() {
		MainmenuMethods.instance.RemoveMainMenu();
		SecondMenuMehods.instance.OpenChangePass();
	}

	//Edit User Account Func *Top Level.
	public void EditUserAccount () {
		MainmenuMethods.instance.RemoveMainMenu();
		SecondMenuMehods.instance.OpenChangeUser();
	}

	//Edit User Info Func.
	public void SetToEdit() {
		//Turn to Edit Panel and hide the info panel.
		foreach(GameObject EditObj in InputObjects) {
			EditObj.SetActiveRecursively(true);
		}
		foreach(GameObject OriObj in OriObjects) {
			OriObj.active = false;
		}
		if(EditBtn != null) {
			EditBtn.SetActiveRecursively(false);
		}
		SubbmitBtn.SetActiveRecursively(true);
	}
	
	//Set ID, Name, Email and Mobile.
	public void SetIDNameEmailAndMobile(string id, string Name, string email, string mobile, string FaceUrl) {
		//Set the Info.
		UserId.text = id;
		UserName.text = Name;
		UserEmail.text = email;
		UserEmailInput.value = email;
		UserPhoneNum.text = mobile;
		UserPhoneNumInput.value = mobile;
		UserFaceUrl = FaceUrl;
		cantEdit = 0;
		EditBtn.SetActiveRecursively(true);
		//Email or Number.
		if(email != null || mobile != null) {
			EditBtn.transform.localPosition = new Vector3(500, -240, 0);
			HintsLabel.active = false;
			cantEdit = 1;
		}

		//Email and Number.
		if(email != null && mobile != null) {			
			cantEdit = 2;
			EditBtn.SetActiveRecursively(false);
		}
		
		//Back to Original Interface.
		BackToOri();
	}

	//Submit your Edit.
	public void SubmitEdit() {
		// Submits only if a non-null input differs from its label. The three branches below send
		// just the email, just the phone, or both, with an empty string for the part that did not
		// change.
		if((UserEmail.text != UserEmailInput.value && UserEmailInput.value != null) || (UserPhoneNum.text != UserPhoneNumInput.value && UserPhoneNumInput.value != null)) {
			Debug.Log("PhoneNum:" +UserPhoneNumInput.label.text);
			if(UserEmail.text != UserEmailInput.value && UserPhoneNum.text == UserPhoneNumInput.value) {
				Connect.instance.ScurityCertificate(UserEmailInput.value, string.Empty);
				Debug.Log("11111");
			}
			
			if(UserEmail.text == UserEmailInput.value && UserPhoneNum.text != UserPhoneNumInput.value) {
				Connect.instance.ScurityCertificate(string.Empty, UserPhoneNumInput.value);
				Debug.Log("OnlyPhone");
			}
		
			if(UserEmail.text != UserEmailInput.value && UserPhoneNum.text != UserPhoneNumInput.value) {
				Connect.instance.ScurityCertificate(UserEmailInput.value, UserPhoneNumInput.value);
				Debug.Log("ALLLLLL");
			}
					
		}
		else {
			// Shown when no field changed; the view still returns to read-only below.
			EtceteraAndroid.showToast("您未填入任何信息，请您再次核实。", true);
		}
		
		foreach(GameObject EditObj in InputObjects) {
			EditObj.SetActiveRecursively(false);
		}
		foreach(GameObject OriObj in OriObjects) {
			OriObj.active = true;
		}
		// After any submit the edit button is placed at x 500 and the hint is hidden, whatever
		// cantEdit is.
		if(EditBtn != null) {
			EditBtn.SetActiveRecursively(true);
			EditBtn.transform.localPosition = new Vector3(500, -240, 0);
			HintsLabel.active = false;
		}
		SubbmitBtn.SetActiveRecursively(false);
	}
	
	//Gto Change Password Level.
	public void GotoChangePassWord() {
		// Hides both the inputs and the labels before handing over to MyMethods.Toggle4.
		foreach(GameObject EditObj in InputObjects) {
			EditObj.SetActiveRecursively(false);
		}
		foreach(GameObject OriObj in OriObjects) {
			OriObj.active = false;
		}
		if(EditBtn != null) {
			EditBtn.SetActiveRecursively(false);
		}
		SubbmitBtn.SetActiveRecursively(false);
		MyMethods.Toggle4();
	}
}
