/*
 * Loads the binary tables from StreamingAssets into static dictionaries and managers. LoadAllData
 * is a coroutine that fetches each listed file in turn and reports progress. ParseFile builds one
 * object per row by reflection, filling public fields in the order GetFields returns them.
 * AddToDictionary then routes each row by its exact type to a dictionary, TalkingManager or
 * GameSceneManager.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Globalization;
using UnityEngine;

public class LocalData
{
    //增加一个表就在这添加
    public static List<string> fileNames = new List<string>{"EquitTemplete","CaseData","SceneIdData","SeaManData","EnemyShipData"};
    /// <summary>
    /// Keyed by column 0 when that field is an int, otherwise by 0.
    /// </summary>
    public static Dictionary<int, EquitTemplete> EquitTempleteDataArray = new Dictionary<int, EquitTemplete>();
    public static Dictionary<int, TalkingData> TalkingDataArray = new Dictionary<int, TalkingData>();
    public static Dictionary<int, CaseData> CaseDataArray = new Dictionary<int, CaseData>();
    public static Dictionary<int, SeaManData> SeaManDataArray = new Dictionary<int, SeaManData>();
    public static Dictionary<int, EnemyShipData> EnemyShipDataArray = new Dictionary<int, EnemyShipData>();

    /// <summary>
    /// Runs from 0 to 100 as LoadAllData proceeds.
    /// </summary>
    public static int loadingProgress = 0;

    #region 加载数据
    /// <summary>
    /// 所有数据加载
    /// </summary>
    public static IEnumerator LoadAllData()
    {
        Debug.Log("表的路径是： " + AssetBundlePath.GetStreamingAssetsPath());
        loadingProgress = 0;
        string path = AssetBundlePath.GetStreamingAssetsPath();
        int count = fileNames.Count;
        float startTime = Time.realtimeSinceStartup;
        // Each file adds two half steps, one after download and one after parsing. With five files
        // the step is 10, so file 0 reports 10 then 20, and the last file 90 then 100.
        float step = 50.0f / count;
        for (int i = 0; i < count; i++)
        {
            WWW www = new WWW(path + fileNames[i] + ".bin");
            // Yields until the download completes, so this method must run as a coroutine.
            yield return www;
            loadingProgress = (int)((i * 2 + 1) * step);
            ParseFile(www.bytes, www.url);
            www.Dispose();
            loadingProgress = (int)((i * 2 + 2) * step);
            Debug.Log("return fileName: " + fileNames[i]);
        }
        Debug.Log("time load all data: " + (Time.realtimeSinceStartup-startTime));
        loadingProgress = 100;
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="bytes">文件</param>
    /// <param name="filePath">文件路径，用于debug</param>
    public static void ParseFile(byte[] bytes, string filePath)
    {
        Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
        ByteArray reader = new ByteArray(bytes);
        // Layout: an int table count, then for each table a UTF class name, int row and column
        // counts, and rows times columns cells.
        int dataLen = reader.readInt();
        for (int i = 0; i != dataLen; ++i)
        {
            string className = reader.readUTF();
            int rowCount = reader.readInt();
            int columnCount = reader.readInt();
            for (int j = 0; j != rowCount; j++)
            {
                // When the name finds no type, the error is logged and the remaining rows of that
                // table are not created.
                object obj = assembly.CreateInstance(className);
                if (obj == null)
                {
                    Debug.Log("Load data error: " + className + " in " + filePath + " has no data.");
                    break;
                }
                var parseFields = obj.GetType().GetFields();
                var id = 0;
                // Column k goes to the k-th field that GetFields returns, so the table's column
                // order must match the field order.
                for (int k = 0; k != columnCount; ++k)
                {

                    // A column with no field is read as a UTF string, the form of every cell that is
                    // not an int or long, and dropped, so later rows and tables stay in position.
                    if (k >= parseFields.Length)
                    {
                        //这个问题不重要 有时 一个类里面有几个字段是没有值的
                        reader.readUTF();
                    }
                    else if (parseFields[k].FieldType == typeof(int))
                    {
                        int val = reader.readInt();
                        // The id comes only from column 0, and only when that field is an int.
                        if (k == 0)//没有就不等于了
                            id = val;
                        parseFields[k].SetValue(obj, val);
                    }
                    else if (parseFields[k].FieldType == typeof(string))
                    {
                        parseFields[k].SetValue(obj, reader.readUTF());
                    }
                    else if (parseFields[k].FieldType == typeof(float))
                    {
                        string strData = reader.readUTF();
                        // The text always uses a decimal point, whatever the device's culture.
                        parseFields[k].SetValue(obj, float.Parse(strData, CultureInfo.InvariantCulture));
                    }
                    else if (parseFields[k].FieldType == typeof(double))
                    {
                        string strData = reader.readUTF();
                        parseFields[k].SetValue(obj, double.Parse(strData, CultureInfo.InvariantCulture));
                    }
                    else if (parseFields[k].FieldType == typeof(long))
                    {
                        parseFields[k].SetValue(obj, reader.readLong());
                    }
                }

                try
                {
					// A failure while storing, such as a repeated id, is logged, and only that row
					// is lost.
					AddToDictionary(id, obj, rowCount);
                }
                catch (Exception e)
                {
                    Debug.LogError("出错了" + e.Message);
                }
            }
        }
    }

    //下面来处理读取的数据

    //存储数据实体，指定一个类型，将其存储的时候就存在一个类型就好了
    private static void AddToDictionary(int id, object obj, int rowCount) 
    {
        // Dispatch is on the exact runtime type, and other types are dropped without a message.
        // Most branches use Dictionary.Add, which throws on a repeated id.
        if (obj.GetType() == typeof(EquitTemplete))
        {
            EquitTemplete data = (EquitTemplete)obj;
            EquitTempleteDataArray.Add(id, data);
        }
        else if (obj.GetType() == typeof(TalkingData))
        {
            TalkingData data = (TalkingData)obj;
            TalkingManager.GetInstance().Add(data);
            // Every TalkingData row goes to TalkingManager, but only the first row with a given id
            // enters TalkingDataArray.
            if (!TalkingDataArray.ContainsKey(id)) TalkingDataArray.Add(id, data);
        }
        else if (obj.GetType() == typeof(CaseData))
        {
            CaseData data = (CaseData)obj;
            CaseDataArray.Add(id, data);
        }
        else if (obj.GetType() == typeof(SceneIdData))
        {
            SceneIdData data = (SceneIdData)obj;
            // Scene rows go to GameSceneManager together with the table's row count.
            GameSceneManager.GetInstance().Add(id,data,rowCount);
        }
        else if (obj.GetType() == typeof(SeaManData))
        {
            SeaManData data = (SeaManData)obj;
            SeaManDataArray.Add(id, data);
        }
        else if (obj.GetType() == typeof(EnemyShipData))
        {
            EnemyShipData data = (EnemyShipData)obj;
            EnemyShipDataArray.Add(id, data);
        }
    }
    #endregion
}
