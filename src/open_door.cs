using UnityEngine;

public class open_door : MonoBehaviour {

public float DoorOpenAngle = 110f;
public float DoorCloseAngle;
public float smooth = 2f;
public bool open;
public bool enter;
public string defined_key = "e";

void  Update (){
//If the door is supposed to be open then smoothly rotate door towards target angle
if(open){
var target = Quaternion.Euler (transform.localEulerAngles.x, DoorOpenAngle, transform.localEulerAngles.z);
			// Each frame covers deltaTime*smooth of the remaining turn, so the door eases out; at
			// 60 fps with smooth 2 that is about 3.3% per frame.
			transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * smooth);
}

//same to close
if(!open){
var target2 = Quaternion.Euler (transform.localEulerAngles.x, DoorCloseAngle, transform.localEulerAngles.z);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, target2, Time.deltaTime * smooth);
}

// the input...
if(enter){
// A key press toggles only while the player is inside the trigger.
if(Input.GetKeyDown (defined_key)){
if(!open){
open = true;}
else {open = false;}
}
}
}

//Allow toggling the door while the player is inside the trigger
void OnTriggerEnter (Collider other){
if (other.gameObject.tag == "Player"){
enter =(true);
}
}

//Stop allowing toggling once the player exits
void OnTriggerExit (Collider other){
if (other.gameObject.tag == "Player"){
enter =(false);
}
}
}
