/*
 * Deep-copies an object by writing it with DataContractSerializer into a memory stream and reading
 * it back, so the result is a new object graph built from the serialized data.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Common.Util
{
    /// <summary>
    /// XMLシリアライズの共通処理
    /// </summary>
    public static class XmlUtil
    {
        /// <summary>
        /// XMLにシリアライズして戻すことでオブジェクトを複製する
        /// <para>DataContractSerializer を使うので、公開でない型（画面の内部クラスなど）の公開プロパティも複製できる</para>
        /// </summary>
        /// <typeparam name="T">型</typeparam>
        /// <param name="source">複製元</param>
        /// <returns>複製したオブジェクト</returns>
        public static T DeepCopy<T>(T source)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                // Rewinding is needed because ReadObject reads from the current position, which is
                // the end of the stream after writing.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
