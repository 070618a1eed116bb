/*
 * Stores any serializable object in PlayerPrefs under a key by running it through BinaryFormatter
 * and saving the bytes as a Base64 string; Load reverses these steps and casts the result to T.
 * Load returns default(T) when the key is absent. Through SafeBinder, it resolves only types from
 * T's own assembly or the assembly that defines object.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//汎用的なセーブ・ロードのクラス
public class SaveAndLoad{

    //逆シリアル化で読み込める型をセーブデータのアセンブリとmscorlibに限定する
    private class SafeBinder : SerializationBinder
    {
        private readonly string[] allowed;

        public SafeBinder(Type target)
        {
            // Only simple assembly names are stored, so version and public-key parts play no part
            // in the match.
            allowed = new string[] { target.Assembly.GetName().Name, typeof(object).Assembly.GetName().Name };
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Parsing cuts the full assembly name down to its simple name before the lookup. Any
            // other assembly aborts the whole deserialization with a SerializationException.
            string name = new AssemblyName(assemblyName).Name;
            if (Array.IndexOf(allowed, name) < 0)
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return Type.GetType(typeName + ", " + assemblyName);
        }
    }

    //セーブする
    //引数は「Key」とシリアライザブルなクラスのインスタンス
    public static void Save<T>(string prefKey, T serializableObject)
    {
        //シリアライズ
        MemoryStream memoryStream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(memoryStream, serializableObject);

        //バイナリデータをBase64に変換
        string value = System.Convert.ToBase64String(memoryStream.ToArray());

        //ここでセーブしています
        PlayerPrefs.SetString(prefKey, value);
    }

    //ロードする
    //引数は「Key」
    public static T Load<T>(string prefKey)
    {
        //Keyがなければ何もしない
        if (!PlayerPrefs.HasKey(prefKey)) return default(T);

        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new SafeBinder(typeof(T));

        //文字列からByte配列に戻す
        string value = PlayerPrefs.GetString(prefKey);
        // FromBase64String throws a FormatException if the stored string isn't valid Base64.
        MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(value));

        //逆シリアル化してTにキャストしています。
        T serializableObject = (T)formatter.Deserialize(memoryStream);

        return serializableObject;
    }
}
