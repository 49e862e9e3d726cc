/*
 * One of the parental gate's three answer buttons: it shows the number the gate gives it and, when
 * clicked, hands that number back to the gate.
 */
using UnityEngine;
using UnityEngine.UI;

public class parentalAnswerButton : MonoBehaviour
{
	private int _answer;

	public void setAnswer(int answer)
	{
		_answer = answer;
		GetComponentInChildren<Text>().text = answer + "";
	}

	public void onClick()
	{
		GetComponentInParent<ParentalGate>().answerQuestion(_answer);
	}
}
