/*
 * Drives two cross-platform virtual axes from an on-screen stick or the WASD keys. On pointer
 * down, the back plate moves under the pointer unless IsJoystickFixed is set. Dragging offsets the
 * stick from the plate, clamped to MovementRange, and sends that offset divided by MovementRange
 * to the axes. The axes are registered in OnEnable and removed in OnDisable. k converts screen
 * pixels to canvas units.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class VJoystick : MonoBehaviour,IDragHandler,IPointerUpHandler,IPointerDownHandler{

	public Canvas canvas;
	public Camera camera;

	public GameObject BackStick;    
	public GameObject Stick;   
	public string horizontalAxisName = "Horizontal";                 // The name given to the horizontal axis for the cross platform input
	public string verticalAxisName = "Vertical";                     // The name given to the vertical axis for the cross platform input
	
	public int MovementRange = 100;
	public bool IsJoystickFixed;
	public bool IsReturnMove;
	public bool IsFade;

	Vector3 m_StartPosStick;
	Vector3 m_StartPosBackStick;
	Vector3 m_RestPosBackStick;

	CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
	CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input

	RectTransform backStickRect;
	RectTransform stickRect;
	Image backStickImage;
	Image stickImage;

	/// <summary>
	/// Screen-to-canvas scale: canvas height over camera pixel height, or 1 with no camera; a
	/// 1080-unit canvas on a 540-pixel camera gives k = 2.
	/// </summary>
	float k;

	void UpdateVirtualAxes(Vector3 value)
	{
		// With m_StartPosStick at zero, the subtraction and sign flips reduce to value /
		// MovementRange, so (50, -100) with range 100 yields horizontal 0.5 and vertical -1.
		var delta = m_StartPosStick - value;
		delta.y = -delta.y;
		delta /= MovementRange;
		
		m_HorizontalVirtualAxis.Update(-delta.x);
		m_VerticalVirtualAxis.Update(delta.y);
	}

	public void  OnDrag(PointerEventData eventData)
	{
		Vector3  newPos = Vector3.zero;
		int tmp;
		
		// The pointer position in canvas units minus the plate origin gives the offset, truncated
		// to int and clamped on each axis to ±MovementRange.
		tmp = (int)((eventData.position.x*k) - m_StartPosBackStick.x);
		tmp = Mathf.Clamp(tmp, -MovementRange, MovementRange);
		newPos.x = tmp;

		tmp = (int)((eventData.position.y*k) - m_StartPosBackStick.y);
		tmp = Mathf.Clamp(tmp, -MovementRange, MovementRange);
		newPos.y = tmp;
		
		Vector3 m = new Vector3(m_StartPosStick.x + (newPos.x), m_StartPosStick.y + (newPos.y), m_StartPosStick.z + newPos.z);
		// The stick graphic is clamped to a circle, but the axes get the unclamped square value m,
		// so a drag to (100, 100) shows the stick near (70.7, 70.7) while the axes read (1, 1).
		stickRect.localPosition = Vector3.ClampMagnitude(m, MovementRange);
		
		UpdateVirtualAxes(m);
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if(!IsJoystickFixed){
			// The plate jumps to the touch point, and that point becomes the origin OnDrag
			// measures from.
			backStickRect.anchoredPosition3D = eventData.position*k;
			m_StartPosBackStick = backStickRect.anchoredPosition3D;
		}
		if(IsFade){
			// The plate fades in over 0.1 s, and the true argument makes the fade ignore time
			// scale.
			backStickImage.CrossFadeAlpha(1f,0.1f,true);
			stickImage.CrossFadeAlpha(1f,0.1f,true);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		stickRect.localPosition = Vector3.zero;
		// With IsReturnMove set, the axes return to zero on release; otherwise they keep their last
		// value until Reset or a key release.
		if(IsReturnMove) UpdateVirtualAxes(stickRect.localPosition);
		if(IsFade){
			// The plate fades out more slowly on release, over 0.5 s.
			backStickImage.CrossFadeAlpha(0f,0.5f,true);
			stickImage.CrossFadeAlpha(0f,0.5f,true);
		}
	}
	
	void Start(){
		backStickRect = BackStick.GetComponent<RectTransform>();
		stickRect = Stick.GetComponent<RectTransform>();
		backStickImage = BackStick.GetComponent<Image>();
		stickImage = Stick.GetComponent<Image>();
		m_StartPosStick = Vector3.zero;
		// The rest position is kept so Reset can move the plate back after it has followed a
		// touch.
		m_StartPosBackStick = m_RestPosBackStick = backStickRect.anchoredPosition3D;

		if(camera == null) k = 1;
		else k = canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
	}

	void OnEnable()
	{
		CreateVirtualAxes();
	}

	void OnDisable()
	{
		// remove the joysticks from the cross platform input
		m_HorizontalVirtualAxis.Remove();
		m_VerticalVirtualAxis.Remove();
	}

	void CreateVirtualAxes()
	{
		// create new axes based on axes names
		m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
		m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
		CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);

		// k is recomputed on every enable, so it follows changes in canvas or camera size between
		// enables.
		if(camera == null) k = 1;
		else k = canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
	}

	public void Reset(){
		// Only the plate and the axes are reset; the stick keeps its local position.
		backStickRect.anchoredPosition3D = m_RestPosBackStick;
		m_HorizontalVirtualAxis.Update(0);
		m_VerticalVirtualAxis.Update(0);
	}

	void Update(){
		// A held key writes ±1 every frame. With opposite keys held, the later line wins, so W
		// with S gives -1. Releasing one key zeroes the axis for that frame, and the next frame's
		// GetKey writes it again.
		if(Input.GetKey(KeyCode.W)) m_VerticalVirtualAxis.Update(1);
		if(Input.GetKey(KeyCode.S)) m_VerticalVirtualAxis.Update(-1);
		if(Input.GetKey(KeyCode.A)) m_HorizontalVirtualAxis.Update(-1);
		if(Input.GetKey(KeyCode.D)) m_HorizontalVirtualAxis.Update(1);
		if(Input.GetKeyUp(KeyCode.W)) m_VerticalVirtualAxis.Update(0);
		if(Input.GetKeyUp(KeyCode.S)) m_VerticalVirtualAxis.Update(0);
		if(Input.GetKeyUp(KeyCode.A)) m_HorizontalVirtualAxis.Update(0);
		if(Input.GetKeyUp(KeyCode.D)) m_HorizontalVirtualAxis.Update(0);
	}
}
