using UnityEngine;

/// <summary>
/// Coin amounts are stored scaled: real × 10000 + 4245. Dividing by 10000 gets the real amount
/// back, e.g. 7 becomes 74245, and 74245 / 10000 gives 7. Values above about 214748 real coins
/// overflow int.
/// </summary>
public class coinpl : MonoBehaviour 
{
	public static int[] number=new int[9];
	public static int value=0;
	public static int cursor=0;
	public static string totalCoins="0";
	public static int money;
	/// <summary>
	/// Splits value into decimal digits in number[], least significant first, using the static
	/// cursor as the digit position. number holds 9 digits.
	/// </summary>
	public static void analysis()
	{
		number[cursor]=value-((value/10)*10);
		value=(value-number[cursor])/10;
		
		if (value>=10)
		{
			cursor=cursor+1;
			analysis();
		}
		else if(value<=10&&value>0)
		{
			if(cursor==0&&number[cursor]==0&&value==0){
				number[cursor]=value;
			}else{
				cursor=cursor+1;
				number[cursor]=value;
			}
		}
	}
	
	public static void totalCoinscom(){
		totalCoins = "";
		for(int j=cursor;j>=0;j--){
			totalCoins=totalCoins+" "+number[j].ToString();
		}
		cursor=0;
	}
	public static string Translate(int coin)
	{         
		
		value=ToReallyNumber(coin);
		fix ();
		return totalCoins;
	}
	public static int KeepLockNumber(int number_mon)
	{
		// Also stores the result in money, which AddToLockNumber builds on.
		money = (number_mon * 10000)+4245;
		return money;
	}
	public static int AddToTotal(int number_mon)
	{
		money=number_mon*10000;
		return money;
	}
	
	public static int LockNumberToCompare(int number_mon)
	{
		return (number_mon *10000)+4245;
	}
	public static int ReallyNumberToCompare(int number_mon)
	{
		return (number_mon)/10000;
	}
	public static int SwitchToReallyNumber(int number_mon){
		return (number_mon)/10000;
	}
	public static int SwitchToLockNumber(int number_mon){
		return (number_mon * 10000)+4245;
	}
	public static int ToReallyNumber(int number_monu)
	{
		number_monu = number_monu/10000;
		return number_monu ;
	}
	/// <summary>
	/// Adds ad real coins to the last value kept in money and re-encodes it, e.g. money 74245 with
	/// ad 3 gives 104245 and shows " 1 0".
	/// </summary>
	public static int AddToLockNumber(int ad)
	{
		money = money/10000;
		money = (money+ad)*10000+4245;
		value=money/10000;
		fix();
		return money;
	}
	
	/// <summary>
	/// totalCoinscom resets cursor to 0, so calls must stay in this order for the next formatting
	/// to start clean.
	/// </summary>
	public static void fix(){
		analysis();
		totalCoinscom ();
	}
	
}
