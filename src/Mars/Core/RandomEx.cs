/*
 * Seeded pseudo-random source built on a 48-bit linear congruential state. _Next advances the
 * shared seed under a lock, and every other method derives from Next(), which yields a
 * non-negative int. Range helpers map that value into half-open or closed intervals. Weighted
 * pickers walk cumulative positive weights until the roll falls inside one. SelectNFromM does a
 * partial Fisher–Yates shuffle that ResortList and SelectItems build on. Instances given equal
 * seeds produce equal sequences.
 */
using System;
using System.Collections.Generic;

namespace Mars.Core
{

public class RandomEx
{
	/// <summary>
	/// Current 48-bit state; it holds the scrambled value from SetSeed, so GetSeed does not return
	/// the number that was passed in.
	/// </summary>
	private long seed;

	private const long multiplier = 0x5DEECE66DL;
	private const long addend = 0xBL;
	private const long mask = (1L << 48) - 1;

	/// <summary>
	/// Process-wide generator seeded from DateMgr.Local.Now when the type initializes.
	/// </summary>
	public static RandomEx Instance = new RandomEx(DateMgr.Local.Now);
	public RandomEx(long seed){
		SetSeed(seed);
	}

	public RandomEx(int seed){
		SetSeed(seed);
	}

	public void SetSeed(long seed){
		lock(this){
			// XOR with the multiplier, then keep the low 48 bits.
			this.seed = (seed ^ multiplier) & mask;
		}
	}

	public long GetSeed(){
		return seed;
	}

	/// <summary>
	/// Steps the state once and returns its top numBits bits; for 32 bits that is state &gt;&gt;
	/// 16, which the int cast can make negative. The lock stops concurrent callers of a shared
	/// instance from losing a state update.
	/// </summary>
	internal int _Next(int numBits){
		lock(this){
			seed = (seed * multiplier + addend) & mask;
			return (int)((seed >> (48 - numBits)) & 0xffffffff);
		}
	}

	#region api

	public int Next(){
		int r = _Next(32);
		// Abs(int.MinValue) would overflow, so that one value becomes 0 first; results lie in
		// 0..int.MaxValue.
		if(r == int.MinValue) r = 0;
		return System.Math.Abs(r);
	}

	public int Next(int N){
		// N of 0 returns 0 instead of dividing by zero; Next(6) gives 0..5.
		if(N == 0) return 0;
		return Next() % N; 
	}

	/// <summary>
	/// Orders the bounds, rounds both up to even and returns an even number in [s, e): NextEven(1,
	/// 5) uses s=2, e=6 and yields 2 or 4; (2, 2) throws.
	/// </summary>
	public int NextEven(int start, int end){
		int s, e;
		if(start < end){
			s = start;e = end;
		}
		else{
			s = end;e = start;
		}

		if(s % 2 != 0){
			s ++;
		}

		if(e % 2 != 0){
			e ++;
		}

		if(e <= s){
			throw new System.Exception("Can't generate even number.");
		}

		return Next((e - s) / 2) * 2 + s;
	}

	/// <summary>
	/// NextOdd(2, 6) becomes s=3, e=7 and yields 3 or 5; NextOdd(0, 1) collapses to s=e=1 and
	/// throws.
	/// </summary>
	public int NextOdd(int start, int end){
		int s, e;
		if(start < end){
			s = start;e = end;
		}
		else{
			s = end;e = start;
		}

		if(s % 2 == 0){
			s ++;
		}

		if(e % 2 == 0){
			e ++;
		}

		if(e <= s){
			throw new System.Exception("Can't generate odd number.");
		}

		int r = Next((e - s) / 2) * 2 + s;
		return r;
	}

	public int Next(int start, int end){
		int s, e;
		if(start < end){
			s = start;e = end;
		}
		else{
			s = end;e = start;
		}


		// Half-open [s, e); equal bounds return s because Next(0) is 0.
		return s + Next(e - s);
	}

	
	// 随机选中 闭区间的任何数
	public int Select(int start, int end){
		if(start == end) return start;
		int s, e;
		if(start < end){
			s = start;
			e = end;
		}
		else{
			s = end;
			e = start;
		}

		// The +1 makes e reachable: Select(2, 4) rolls Next(3) and returns 2, 3 or 4.
		return s + Next(e - s + 1);
	}

	// 按权重随机, 失败返回-1
	// 权重数组, 【内部检索 >0 的计算】
	public int Select(int []arr, int totalWeight = -1){
		if(arr == null || arr.Length <= 0) return -1;
		// A positive caller-supplied total is used as is; if it exceeds the real positive sum,
		// rolls past that sum fall off the loop and return -1.
		if(totalWeight <= 0){
			totalWeight = 0;
			foreach(int weight in arr){
				if(weight <= 0) continue;
				totalWeight += weight;
			}
			if(totalWeight <= 0) return -1;
		}
		
		int r = Next(totalWeight);

		int w = 0;
		for(int i = 0; i < arr.Length; ++i){
			int weight = arr[i];
			if(weight <= 0) continue;
			w += weight;
			// Weights {3, 0, 5} sum to 8; a roll of 4 passes index 0 (w=3), skips index 1 and
			// stops at index 2 (w=8).
			if(r < w){
				return i;
			}
		}
		return -1;
	}


	// 按权重随机, 失败返回-1
	// 权重数组, 【内部检索 >0 的计算】
	public int Select(double []arr, int totalWeight = -1){
		if(arr == null || arr.Length <= 0) return -1;
		double sum = totalWeight;
		if(sum <= 0){
			sum = 0;
			foreach(double weight in arr){
				if(weight <= 0) continue;
				sum += weight;
			}
			if(sum <= 0) return -1;
		}
		
		// Dividing by 2^31 scales the roll into [0, sum), so r never reaches sum.
		double r = Next() / (int.MaxValue + 1.0) * sum;

		double w = 0;
		for(int i = 0; i < arr.Length; ++i){
			double weight = arr[i];
			if(weight <= 0) continue;
			w += weight;
			if(r < w){
				return i;
			}
		}
		return -1;
	}

	#region select dbase

	// query int(weight) from dbase
	// 内部判断过滤 <0 权重
	public int Select(Dbase []arr, string key = "weight", int totalWeight = -1){
		if(arr == null || arr.Length <= 0) return -1;
		int[] weights = new int[arr.Length];
		for(int i = 0; i < arr.Length; i ++){
			// Missing entries count as 0 and are skipped like negatives.
			weights[i] = QueryInt(arr[i], key);
		}

		return Select(weights, totalWeight);
	}

	public int Select(List<Dbase> arr, string key = "weight", int totalWeight = -1){
		if(arr == null || arr.Count <= 0) return -1;
		int[] weights = new int[arr.Count];
		for(int i = 0; i < arr.Count; i ++){
			weights[i] = QueryInt(arr[i], key);
		}

		return Select(weights, totalWeight);
	}

	public static int QueryInt(Dbase dbase, string idx){
		object o = dbase.Query(idx);
		// A stored value that is not a boxed int makes this cast throw.
		return o == null ? 0 : (int)o;
	}

	#endregion

	// 从Map.Values中以权重随机出来Value，返回Key
	// return default if failure
	// sorted: 排序执行 Dictionary 源乱序， 使用排序产生稳定随机
	public T Select<T, K>(Dictionary<T, K> fromMap){
		return Select(fromMap, false);
	}

	public T Select<T, K>(Dictionary<T, K> fromMap, bool sorted){
		if(fromMap == null || fromMap.Count == 0){
			return default(T);
		}
		object[] k = new object[fromMap.Count];
		int[] v = new int[fromMap.Count];
		List<T> list = new List<T>(fromMap.Count);
		list.AddRange(fromMap.Keys);
		if(sorted){
			// Sorting fixes the key order, so equal seeds pick the same key however the map was
			// filled; Sort throws if T has no default comparer.
			list.Sort();
		}
		int iter = 0;
		for(int i = 0; i < list.Count; ++ i){
			T key = list[i];
			object value = fromMap[key];
			k[iter] = key;
			
			// Only int, short, byte and char values become weights; any other value gets 0 and is
			// never picked.
			if(value is int){
				v[iter] = (int)(value);
			}
			else if(value is short){
				v[iter] = (short)(value);
			}
			else if(value is byte){
				v[iter] = (byte)(value);
			}
			else if(value is char){
				v[iter] = (char)(value);
			}
			else{
				v[iter] = 0;
			}

			iter++;
		}

		// k and v share indexes, so the chosen index maps straight back to its key.
		int target = Select(v);
		if(target == -1) return default(T);
		return (T)k[target];
	}

	/// <summary>
	/// card SelectNFromM
	/// 
	/// 卡策划表示只要是不重复即可
	/// </summary>
	public int[] SelectNFromM(int M, int N){
		if(M < N || M > 0xffff || N > 0xffff){
			throw new System.ArgumentException("M >= N && M <= 0xFFFF && N < 0xFFFF");
		}

		int [] poolSet = new int[M];
		int [] picks = new int[N];

		for(int i = 0; i < M; i ++){
			poolSet[i] = i;
		}

		for(int i = 0; i < N; i ++){
			// Picks from the unpicked tail and swaps the pick into slot i so it cannot repeat.
			// With M=5, N=2: a roll of 3 picks 3, giving pool {3,1,2,0,4}; a roll of 2 then picks
			// pool[3]=0, so picks are {3,0}.
			int r = Next(M - i);
			picks[i] = poolSet[r + i];
			
			int t;
			t = poolSet[i];
			poolSet[i] = poolSet[r + i];
			poolSet[r + i] = t;
		}

		return picks;
	}

	/// <summary>
	/// Unlike Select(int[]), there is no null check; with no positive weight, Next(0) gives 0 and
	/// the result is -1.
	/// </summary>
	public int NextIndexFrom(int []arr, int sum = -1){
		if(sum == -1){
			sum = 0;
			for(int i = 0; i < arr.Length; i ++){
				if(arr[i] > 0) sum += arr[i];
			}
		}

		int dice = Next(sum);
		int acc = 0;
		for(int i = 0; i < arr.Length; i ++){
			int w = arr[i];
			if(w > 0){
				acc += w;
				if(acc > dice){
					return i;
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// 重排generic
	/// </summary>
	public List<T> ResortList<T>(List<T> a){
		int count = a.Count;
		// N = M yields a full permutation, so each element appears exactly once; the input list is
		// not modified.
		int [] arr = SelectNFromM(count, count);
		List<T> nl = new List<T>();
		foreach(int i in arr){
			nl.Add(a[i]);
		}
		return nl;
	}


	/// <summary>
	/// 从链表中选中item
	/// </summary>
	/// <param name="a">链表</param>
	/// <typeparam name="T">链表type</typeparam>
	public T SelectItem<T>(IList<T> a){
		if(a == null || a.Count == 0) return default(T);
		return a[Next(a.Count)];
	}

	/// <summary>
	/// 从链表中选取N个无重复的任意item
	/// </summary>
	/// <param name="a">链表</param>
	/// <param name="n">N个item</param>
	/// <typeparam name="T">链表type</typeparam>
	public List<T> SelectItems<T>(IList<T> a, int n){
		// Null or empty input gives null, not an empty list; n above a.Count throws from
		// SelectNFromM.
		if(a == null || a.Count == 0) return null;
		int [] arr = SelectNFromM(a.Count, n);
		List<T> nl = new List<T>(arr.Length);
		for(int i = 0; i < arr.Length; i ++){
			nl.Add(a[arr[i]]);
		}
		return nl;
	}
	#endregion
}

}
