/*
 * Tracks whether this button is held through pointer down and up. It shows myPanel while either it
 * or altButton is held, so two buttons drive one panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public GameObject myPanel;
	public UIButtonDown altButton;
	private bool _pressed;
	
	public bool isPressed()
	{
		return _pressed;
	}
	
	public void OnPointerDown( PointerEventData eventData )
	{
		_pressed = true;
	}
	
	public void OnPointerUp( PointerEventData eventData )
	{
		_pressed = false;
	}
	
	void Update()
	{
		myPanel.SetActive( _pressed || altButton.isPressed() );
	}
}
