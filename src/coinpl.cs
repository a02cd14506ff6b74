using UnityEngine;

/// <summary>
/// Coin amounts are stored scaled: real × 10000 + 4245. Dividing by 10000 gets the real amount
/// back, e.g. 7 becomes 74245, and 74245 / 10000 gives 7. Values above about 214748 real coins
/// overflow int.
/// </summary>
public class coinpl : MonoBehaviour 
{
	public static int[] number=new int[9];
	public static int x=0;
	public static int i=0;
	public static string totalCoins="0";
	public static int money;
	/// <summary>
	/// Splits x into decimal digits in number[], least significant first, using the static i as a
	/// cursor. number holds 9 digits.
	/// </summary>
	public static void analysis()
	{
		number[i]=x-((x/10)*10);
		x=(x-number[i])/10;
		
		if (x>=10)
		{
			i=i+1;
			analysis();
		}
		else if(x<=10&&x>0)
		{
			if(i==0&&number[i]==0&&x==0){
				number[i]=x;
			}else{
				i=i+1;
				number[i]=x;
			}
		}
	}
	
	public static void totalCoinscom(){
		totalCoins = "";
		for(int j=i;j>=0;j--){
			totalCoins=totalCoins+" "+number[j].ToString();
		}
		i=0;
	}
	public static string Translate(int coin)
	{         
		
		x=ToReallyNumber(coin);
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
		x=money/10000;
		fix();
		return money;
	}
	
	/// <summary>
	/// totalCoinscom resets i to 0, so calls must stay in this order for the next formatting to
	/// start clean.
	/// </summary>
	public static void fix(){
		analysis();
		totalCoinscom ();
	}
	
}
