/*
 * Sets this RectTransform's anchored position and scale from one of three presets, chosen by the
 * main camera's aspect ratio at Start. Any preset X or Y left at 0 is first filled from the
 * element's current values, so an unset axis stays as authored; Z components are not filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDimensions : MonoBehaviour
{
	public Vector3 position_3_4 = new Vector3(0f, 0f, 0f);
	public Vector3 scale_3_4 = new Vector3(0f, 0f, 0f);

	public Vector3 position_10_16 = new Vector3(0f, 0f, 0f);
	public Vector3 scale_10_16 = new Vector3(0f, 0f, 0f);

	public Vector3 position_6_10 = new Vector3(0f, 0f, 0f);
	public Vector3 scale_6_10 = new Vector3(0f, 0f, 0f);

	// Start is called before the first frame update
	void Start()
	{
		// Zero means "unset", so a preset cannot deliberately place or scale an axis at 0.
		if (position_3_4.x == 0)
		{
			position_3_4 = new Vector3(this.GetComponent<RectTransform>().anchoredPosition.x, position_3_4.y, position_3_4.z);
		}
		if (position_3_4.y == 0)
		{
			position_3_4 = new Vector3(position_3_4.x, this.GetComponent<RectTransform>().anchoredPosition.y, position_3_4.z);
		}
		if (scale_3_4.x == 0)
		{
			scale_3_4 = new Vector3(this.GetComponent<RectTransform>().localScale.x, scale_3_4.y, scale_3_4.z);
		}
		if (scale_3_4.y == 0)
		{
			scale_3_4 = new Vector3(scale_3_4.x, this.GetComponent<RectTransform>().localScale.y, scale_3_4.z);
		}
		if (position_10_16.x == 0)
		{
			position_10_16 = new Vector3(this.GetComponent<RectTransform>().anchoredPosition.x, position_10_16.y, position_10_16.z);
		}
		if (position_10_16.y == 0)
		{
			position_10_16 = new Vector3(position_10_16.x, this.GetComponent<RectTransform>().anchoredPosition.y, position_10_16.z);
		}
		if (scale_10_16.x == 0)
		{
			scale_10_16 = new Vector3(this.GetComponent<RectTransform>().localScale.x, scale_10_16.y, scale_10_16.z);
		}
		if (scale_10_16.y == 0)
		{
			scale_10_16 = new Vector3(scale_10_16.x, this.GetComponent<RectTransform>().localScale.y, scale_10_16.z);
		}

		if (position_6_10.x == 0)
		{
			position_6_10 = new Vector3(this.GetComponent<RectTransform>().anchoredPosition.x, position_6_10.y, position_6_10.z);
		}
		if (position_6_10.y == 0)
		{
			position_6_10 = new Vector3(position_6_10.x, this.GetComponent<RectTransform>().anchoredPosition.y, position_6_10.z);
		}
		if (scale_6_10.x == 0)
		{
			scale_6_10 = new Vector3(this.GetComponent<RectTransform>().localScale.x, scale_6_10.y, scale_6_10.z);
		}
		if (scale_6_10.y == 0)
		{
			scale_6_10 = new Vector3(scale_6_10.x, this.GetComponent<RectTransform>().localScale.y, scale_6_10.z);
		}



		// Aspect is width/height. Examples: 0.5625 (9:16) returns here, 0.75 (3:4) uses the 3_4
		// preset, 0.625 (10:16) uses 10_16, and 0.6 (6:10) uses 6_10. Values in the gaps
		// (0.57–0.58, 0.61–0.625, 0.65–0.7) or above 1 match nothing and keep the authored layout.
		if (Camera.main.aspect <= 0.57)
		{
			return;
		}
		else if (Camera.main.aspect > 0.7f && Camera.main.aspect <= 1f)
		{
			this.GetComponent<RectTransform>().anchoredPosition = position_3_4;
			this.GetComponent<RectTransform>().localScale = scale_3_4;
		}
		else if (Camera.main.aspect >= 0.625f && Camera.main.aspect <= 0.65f)
		{
			this.GetComponent<RectTransform>().anchoredPosition = position_10_16;
			this.GetComponent<RectTransform>().localScale = scale_10_16;
		}
		else if (Camera.main.aspect >= 0.58f && Camera.main.aspect <= 0.61f)
		{
			this.GetComponent<RectTransform>().anchoredPosition = position_6_10;
			this.GetComponent<RectTransform>().localScale = scale_6_10;
		}



	}

	// Update is called once per frame
	void Update()
	{

	}
}
