/*
 * Reads or writes one object graph on a stream the caller supplies. The format given at
 * construction decides both directions: Binary uses BinaryFormatter, and any other value uses an
 * XmlSerializer built for the stored type. Only the binary read installs a custom binder; the
 * binary write does not. The stream is never opened, rewound, flushed or closed here, so the
 * caller must position it before each call and dispose of it afterwards.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using static TELRIVIA.MLV5.Common.File.Library;

namespace TELRIVIA.MLV5.Common.File
{
	/// <summary>
	/// StreamIO
	/// </summary>
	public class StreamIO : IStreamIO
	{
		/// <summary>
		/// 入出力用のストリーム
		/// </summary>
		private Stream _stream;

		/// <summary>
		/// オブジェクトのタイプ
		/// </summary>
		private Type _type;

		/// <summary>
		/// シリアライズ形式
		/// </summary>
		private FileFormat _format;

		#region StreamIO コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="stream">入出力用のストリーム</param>
		/// <param name="type">オブジェクトのタイプ</param>
		/// <param name="format">シリアライズ形式</param>
		public StreamIO(Stream stream, Type type, FileFormat format)
		{
			_stream = stream;
			_type = type;
			_format = format;
		}
		#endregion


		#region Serialize
		/// <summary>
		/// オブジェクトのシリアライズ
		/// </summary>
		/// <param name="objects">出力するオブジェクト</param>
		public void Serialize(Object objects)
		{
			// Any format value other than Binary takes the XML branch.
			if (_format == FileFormat.Binary)
			{
				// バイナリシリアライゼーション
				BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(_stream, objects);
			}
			else
			{
				// XmlSerialization
				XmlSerializer xmlSerializer = new XmlSerializer(_type);
                // The serializer is built per call from the constructor's type, so the object
                // passed in must be of that type or the XML serializer throws.
                xmlSerializer.Serialize(_stream, objects);
			}
		}
		#endregion

		#region Deserialize
		/// <summary>
		/// オブジェクトのデシリアライズ
		/// </summary>
		/// <returns>入力したオブジェクト</returns>
		public object Deserialize()
		{
			if (_format == FileFormat.Binary)
			{
                // バイナリシリアライゼーション
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder must be assigned before Deserialize so that every type name read from
                // the stream is resolved through it.
                formatter.Binder = new CommonSourceAssemblySerializationBinder();
				return formatter.Deserialize(_stream);
			}
			else
			{
                // XmlSerialization
				XmlSerializer xmlSerializer = new XmlSerializer(_type);
                return xmlSerializer.Deserialize(_stream);
			}
		}
		#endregion
	}
}
