/*
 * Shows a "Working on your request" label and, while the object is enabled and textType is 0,
 * cycles it through one, two and three trailing dots and back to none, one step every 0.8 seconds.
 * OnEnable arms the timer and OnDisable stops it. textState is never reset on enable, so the dots
 * resume where they stopped.
 */
using UnityEngine;

using UnityEngine.UI;




public class AnimateText : MonoBehaviour {



	[SerializeField]

	private int textType;

	[SerializeField]

	private Text myText;



	private float changeTextTime;

	private int textState;

	private bool startTimer;



	// Use this for initialization

	void Start()

	{

		if (textType == 0)

		{

			myText.text = "Working on your request";

		} else {

			myText.text = "Working on your request";

		}

	}	



	void OnEnable()

	{

		// The first change comes 0.8 seconds after enabling, so the undotted text shows for one
		// full interval.
		changeTextTime = Time.time + 0.8f;

		startTimer = true;

	}



	void OnDisable()

	{

		startTimer = false;

	}



	// Update is called once per frame

	void Update () 

	{

		if (startTimer && (changeTextTime <= Time.time))

		{

			// Rescheduled from the current time, not the old deadline, so a long frame delays
			// later steps instead of making them catch up.
			changeTextTime = Time.time + 0.8f;



			if (textType == 0)

			{

				if (textState == 0)

				{

					myText.text = "Working on your request.";

					textState++;

				}

				else if (textState == 1)

				{

					myText.text = "Working on your request..";

					textState++;

				}

				else if (textState == 2)

				{

					myText.text = "Working on your request...";

					textState++;

				}

				else

				{

					myText.text = "Working on your request";

					// State 3 wraps to 0, giving a four-step loop.
					textState = 0;

				}

			} else {

				myText.text = "Working on your request";

			}

		}

	}

}
