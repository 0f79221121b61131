/*
 * Pools GameObjects by key. A key is the last segment of a Resources path, or a prefab instance's
 * name with the "(Clone)" suffix that Instantiate adds removed. Pop calls dequeue and reactivate a
 * pooled object, or instantiate a new one when the queue is empty. PushToCache deactivates and
 * enqueues an object, or destroys it when its key has no queue or the queue is full. Keys
 * therefore only match when prefab names equal their file names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CacheManager : MonoBehaviour
{
	public static CacheManager instance = null;
	/// <summary>
	/// 缓存池里的所有队列.
	/// </summary>
	public Dictionary<string, Queue<GameObject>> Cache;
	/// <summary>
	/// Parent for objects instantiated on demand; it is found as a child named CachePool.
	/// </summary>
	private Transform CachePool;
	public int QueueMax = 100;

	void Awake()
	{
		instance = this;
		if (Cache == null)
		{
			Cache = new Dictionary<string, Queue<GameObject>>();
			CachePool = transform.FindChild("CachePool");
		}
	}
	/// <summary>
	/// 如果没有所需的队列，则根据prefe创建一个队列， 并且如果缓存池里没有队列要求的Gameobject，则创建一个.
	/// </summary>
	/// <param name="key">プレハブ名（路径名）.</param>
	/// <param name="path">プレハブのパス.</param>
	private GameObject CreateCache(string key, string path)
	{
		// Ensures a queue exists so the new object can later be pushed back; the instance itself
		// is returned, not enqueued.
		if (!Cache.ContainsKey(key))
		{
			var queue = new Queue<GameObject>();
			Cache.Add(key, queue);
		}
		if (Resources.Load(path) == null)
		{
			print(path + "   lkkkkkk");
		}
		var cache = Instantiate(Resources.Load(path)) as GameObject;
		cache.transform.SetParent(CachePool);
		return cache;
	}

	public void CreateCacheByNum(string path, int num, Transform tran)
	{
		string key = GetKey(path);
		// Prewarming happens only for a key with no queue yet; once any pop has created the queue,
		// this call does nothing. These objects go under tran, not CachePool.
		if (!Cache.ContainsKey(key))
		{
			var queue = new Queue<GameObject>();
			for (int i = 0; i < num; i++)
			{
				GameObject go = Instantiate(Resources.Load(path)) as GameObject;
				go.SetActive(false);
				go.transform.SetParent(tran);
				queue.Enqueue(go);
			}
			Cache.Add(key, queue);
		}
	}

	private GameObject CreateCache(string key, GameObject perfab)
	{
		if (!Cache.ContainsKey(key))
		{
			var queue = new Queue<GameObject>();
			Cache.Add(key, queue);
		}
		var cache = Instantiate(perfab) as GameObject;
		cache.transform.SetParent(CachePool);
		return cache;
	}
	/// <summary>
	/// 缓存池里调取所需要的游戏物体.
	/// </summary>
	private GameObject PopFromCache(string path)
	{
		string key = GetKey(path);
		// Dequeued objects keep their last position; only their rotation was reset when they were
		// pushed.
		GameObject target = Cache.ContainsKey(key) && Cache[key].Count > 0 ? Cache[key].Dequeue() : CreateCache(key, path);
		target.SetActive(true);
		return target;
	}

	private GameObject PopFromCache(GameObject perfab)
	{
		string key = GetKey(perfab);
		GameObject target = Cache.ContainsKey(key) && Cache[key].Count > 0 ? Cache[key].Dequeue() : CreateCache(key, perfab);
		target.SetActive(true);
		return target;
	}
	/// <summary>
	/// 从路径到 key 即文件名.
	/// </summary>
	private string GetKey(string path)
	{
		string[] splits = path.Split('/');
		// For example, "Enemy/Enemy1" gives "Enemy1", and a path without slashes is its own key.
		return splits[splits.Length - 1];
	}
	/// <summary>
	/// 从游戏物体到 key 即文件名.
	/// </summary>
	private string GetKey(GameObject pathGo)
	{
		// A copy named "Enemy1(Clone)" maps back to the path key "Enemy1".
		return pathGo.name.Contains("(Clone)") ? pathGo.name.Replace("(Clone)", string.Empty) : pathGo.name;
	}

	public void PopFromCache(string path, out GameObject target)
	{
		string key = GetKey(path);

		target = Cache.ContainsKey(key) && Cache[key].Count > 0 ? Cache[key].Dequeue() : CreateCache(key, path);
		target.SetActive(true);
	}

	public void PopFromCache(GameObject perfab, out GameObject target)
	{
		string key = GetKey(perfab);
		target = Cache.ContainsKey(key) && Cache[key].Count > 0 ? Cache[key].Dequeue() : CreateCache(key, perfab);
		target.SetActive(true);
	}
	/// <summary>
	/// 把物体push到池子里 如果池子里存在对应队列则把物体添加 物体需要所需物体的唯一标志 eg:Assets/Resources/Enemy/Enemy1 ,最后传入target.name需要是一致的否则没法存入队列找不到,并转变父级
	/// </summary>
	public void PushToCache(GameObject target)
	{
		string key = GetKey(target);
		// The check Count <= QueueMax lets a queue reach QueueMax + 1 objects, which is 101 with
		// the default.
		if (Cache.ContainsKey(key) && Cache[key].Count <= QueueMax)
		{
			target.transform.eulerAngles = Vector3.zero;
			target.SetActive(false);
			Cache[key].Enqueue(target);
		}
		else
		{
			Destroy(target);
		}
	}

	/// <summary>
	/// 从池子里按数量取出物体,池子里没有则创建.
	/// </summary>
	public List<GameObject> PopFromCacheWithList(string path, int num)
	{
		// Each of the num objects is popped separately, so a partly filled queue is drained first
		// and the rest are instantiated.
		List<GameObject> gameList = new List<GameObject>(num);
		for (int i = 0; i < num; i++)
		{
			gameList.Add(PopFromCache(path));
		}
		return gameList;
	}

	/// <summary>
	/// 从池子里按数量取出物体,池子里没有则创建.
	/// </summary>
	public List<GameObject> PopFromCacheWithList(GameObject perfab, int num)
	{
		List<GameObject> gameList = new List<GameObject>(num);
		for (int i = 0; i < num; i++)
		{
			gameList.Add(PopFromCache(perfab));
		}
		return gameList;
	}
}
