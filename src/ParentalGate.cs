/*
 * Gates an action behind a simple sum. Callers set currentCallback, enable the object and call
 * generateQuestion. generateQuestion fills three answer buttons with the correct result and two
 * neighbours in random order. answerQuestion runs the callback and hides the gate on a match, or
 * asks a new question on a miss. The character switch button is hidden while the gate is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour {
	public GameObject charSwitchButton;
	public parentalAnswerButton answer1;
	public parentalAnswerButton answer2;
	public parentalAnswerButton answer3;

	public Text firstnumber;
	public Text secondnumber;
	public Text sum;
	public Text operatorSymbol;

	public Action currentCallback;

	private int currentAnswer;

	void Start () {

		
	}

	void OnEnable() {
		if (charSwitchButton != null) {
			charSwitchButton.SetActive(false);
		}
	}
	void OnDisable() {
		if (charSwitchButton != null) {
			charSwitchButton.SetActive(true);
		}
	}

	public void generateQuestion () {
		
		// The integer Range excludes its maximum, so one is 23..68 and two is 3..18. Results
		// therefore fall between 5 and 86 and are never negative.
		int one = UnityEngine.Random.Range(23,69);
		int two = UnityEngine.Random.Range(3,19);
		if (UnityEngine.Random.value > 0.5f) {
			operatorSymbol.text = "+";
			currentAnswer = one + two;
		} else {
			operatorSymbol.text = "-";
			currentAnswer = one - two;
		}

		firstnumber.text = one + "";
		secondnumber.text = two + "";

		sum.text = "?";
		//Random the rank of the correct answer among three numbers in a row, so it is not always the smallest.
		int rank = UnityEngine.Random.Range(0, 3);
		// The three values are always consecutive, from currentAnswer-rank to
		// currentAnswer-rank+2. For answer 40: rank 0 gives 41 and 42, rank 1 gives 41 and 39, and
		// rank 2 gives 38 and 39.
		int wrong1 = currentAnswer - rank + (rank + 1) % 3;
		int wrong2 = currentAnswer - rank + (rank + 2) % 3;
		//Random the positioning of the correct answer.
		int answerPosition = UnityEngine.Random.Range(1, 4);
		switch (answerPosition) {
			case 1: 
				answer1.setAnswer(currentAnswer);
				answer2.setAnswer(wrong1);
				answer3.setAnswer(wrong2);
				break;
			case 2: 
				answer1.setAnswer(wrong1);
				answer2.setAnswer(currentAnswer);
				answer3.setAnswer(wrong2);
				break;
			case 3: 
				answer1.setAnswer(wrong1);
				answer2.setAnswer(wrong2);
				answer3.setAnswer(currentAnswer);
				break;


		}
	}

	public void answerQuestion (int _answer) {
		if (_answer == currentAnswer) {
			currentCallback();
			this.gameObject.SetActive(false);
		} else {
			generateQuestion();
		}
	}

	void Update () {
		
	}
}
