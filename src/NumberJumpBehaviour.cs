/*
 * Cycles a Text through ten digit characters, one step every gap milliseconds, from StartJump
 * until StopJump. StopJump then shows the given digit and returns the digit that was showing.
 */
using UnityEngine;
using UnityEngine.UI;


public class NumberJumpBehaviour : MonoBehaviour
{
	Text text;

	long pastTime;
	bool isStart;
	
	int gap;
	
	string[] chineseDesc = new string[]{"零","一","二","三","四","五","六","七","八","九"};
	
	void Start(){
		text = GetComponent<Text>();
		SetNumber(0);
	}
	
	void Update(){
		
		if(!isStart) return;
		
		// Elapsed time is kept in whole milliseconds, and each frame's fraction is dropped.
		pastTime += (long)(Time.deltaTime*1000);
		
		SetNumber();
	}
	
	int GetNumber(){
		
		var number = (int)(pastTime / gap);
		text.text = chineseDesc[number%10];
		
		return number%10;
	}
	
	int SetNumber(int digit = -1){
		
		if(digit != -1){
			// Digits above 9 wrap, so 13 shows index 3.
			digit %= 10;
			text.text = chineseDesc[digit];
			return digit;
		}
		
		var number = (int)(pastTime / gap);
		text.text = chineseDesc[number%10];
		
		return number%10;
	}
	
	public void StartJump(int gap = 50){
		
		if(isStart) return;
		
		
		// Steps are at least 50 ms apart, which also keeps the division in SetNumber away from
		// zero.
		if(gap < 50) gap = 50; 
		
		
		this.gap = gap;
		isStart = true;
		pastTime = 0;
		
	}
	
	/// <summary>
	/// 返回跳动暂停前的数，-1表示没有跳
	/// </summary>
	public int StopJump(int digit){
		
		if(!isStart) return -1;
		
		isStart = false;
		
		// 跳动期间的数
		var num = GetNumber();
		SetNumber(digit);
		// 返回跳动期间的数
		return num;
	}

}
