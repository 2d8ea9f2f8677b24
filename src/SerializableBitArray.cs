/*
 * Wraps a BitArray so that XmlSerializer can store it, forwarding most members to the wrapped
 * array. The overloads that take a SerializableBitArray change this instance in place and return
 * it, so calls can be chained; the overloads that take a BitArray return the wrapped array's own
 * result. WriteXml stores the bit count followed by the bits packed into 32-bit ints, and ReadXml
 * rebuilds the array from those ints and then trims it back to the stored count.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;

/// <summary>
/// シリアライズできるBitArray
/// </summary>
[Serializable]
public class SerializableBitArray : IXmlSerializable
{
	/// <summary>
	/// Leaves array null until the setter or ReadXml assigns it, so the forwarding members need one
	/// of those to run first.
	/// </summary>
	public  SerializableBitArray(){}

	public SerializableBitArray(int count)
	{
		array = new BitArray(count);
	}
	public SerializableBitArray(bool[] boolArray)
	{
		array = new BitArray(boolArray);
	}
	/// <summary>
	/// Each byte supplies 8 bits, so 3 bytes give a 24-bit array.
	/// </summary>
	public SerializableBitArray(byte[] bytes)
	{
		array = new BitArray(bytes);
	}
	public SerializableBitArray(BitArray _array)
	{
		array = new BitArray(_array);
	}
	/// <summary>
	/// Each int supplies 32 bits, so 2 ints give a 64-bit array.
	/// </summary>
	public SerializableBitArray(int[] _array)
	{
		array = new BitArray(_array);
	}
	public SerializableBitArray(int count,bool b)
	{
		array = new BitArray(count,b);
	}

    // BitArray本体
    public BitArray array { get; set;}


	// アクセサ
	/// <summary>
	/// メンバアクセス
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="index">Index.</param>
    public bool this[int index]
	{
		get{
			return array[index];
		}
		set{
			array[index] = value;
		}
	}

	/// <summary>
	/// カウント
	/// </summary>
	/// <returns>The count.</returns>
	public int Count
	{
		get{
			return array.Count;
		}
	}
	
	// Length プロパティ　と同じ値
	public int Length
	{
		get{
			return array.Length;
		}
	}
	
	// IsReadOnly プロパティ　と同じ値
	public bool IsReadOnly
	{
		get{
			return array.IsReadOnly;
		}
	}
	
	// IsSynchronized プロパティ　と同じ値
	public bool IsSynchronized
	{
		get{
			return array.IsSynchronized;
		}
	}
	
	// SyncRoot プロパティ　と同じ値
	public object SyncRoot
	{
		get{
			return array.SyncRoot;
		}
	}
	
	// メソッド
	public BitArray And(BitArray value)
	{
		return array.And(value);
	}
	
	/// <summary>
	/// ビット毎のand演算
	/// </summary>
	/// <returns>The and.</returns>
	/// <param name="value">Value.</param>
	public SerializableBitArray And(SerializableBitArray value)
	{
		array.And(value.array);
		return this;
	}
	
	
	/// <summary>
	/// 配列へ再格納する
	/// </summary>
	/// <param name="array">Array.</param>
	/// <param name="index">Index.</param>
	public void CopyTo(Array array,int index)
	{
		this.array.CopyTo(array,index);
	}

	/// <summary>
	/// ビットを取得する
	/// </summary>
	/// <returns>The.</returns>
	/// <param name="index">Index.</param>
	public bool Get(int index)
	{
		
		return array.Get(index);
	}
	
	/// <summary>
	/// ビット取得の列挙子
	/// </summary>
	/// <returns>The enumerator.</returns>
	public IEnumerator GetEnumerator()
	{
		return array.GetEnumerator();
	}

    // 反転
    public SerializableBitArray Not()
	{
		array.Not();
		return this;
	}
	
	public  BitArray Or(BitArray value)
	{
		return array.Or(value);
	}
	
    //論理和
    public SerializableBitArray Or(SerializableBitArray value)
    {
        array.Or(value.array);
        return this;
    }
	

	public void Set(int index,bool value)
	{
		array.Set(index,value);
	}
	
    //全領域を設定
    public void SetAll(bool value)
    {
        array.SetAll(value);
    }

	public override String ToString()
	{
		return array.ToString();
	}

	public BitArray Xor(BitArray value)
	{
		return array.Xor(value);
	}
	
    // Xor
    public SerializableBitArray Xor(SerializableBitArray value)
    {
        array.Xor(value.array);
        return this;
    }

	//-----------------------
	// IXmlSerializableの実装
	//-----------------------
	public XmlSchema GetSchema(){
		return null;	//不要
	}
	
	public void ReadXml(XmlReader reader)
	{
		//サイズ読み込み
		XmlSerializer ser = new XmlSerializer(typeof(Int32));
		
		// Steps past the wrapper's start tag to its first child.
		reader.Read();     //開始タグを
		
		// An empty element returns at once, leaving array as it was (null for a fresh instance).
		if (reader.IsEmptyElement) {//中身が空なら
			return;
		}
		
		// The first int element is the bit count that WriteXml stored.
		int size = (int)ser.Deserialize(reader);
		
		//ビットデータ読み込み
		List<int> datas = new List<int>();
		while(reader.MoveToContent()!=XmlNodeType.EndElement){//最後の閉じタグまでループ
			// A child element that is not an int ends reading early, leaving array untouched and
			// the reader still inside the element.
			if (!ser.CanDeserialize(reader)) {
				return;
			}
			int data = (Int32)ser.Deserialize(reader);
			datas.Add(data);
		}
		// Consumes the wrapper's end tag so the caller's reader continues after this element.
		reader.Read();     //最後の閉じタグを
		
		//BitArrayへ
		int[] intArray = datas.ToArray ();
		array = new BitArray (intArray);
		// Trims the padding bits, for example 40 bits saved as 2 ints (64 bits) are cut back to
		// 40.
		array.Length = size;
	}
	
	public void WriteXml(XmlWriter writer)
	{
		//int配列に変換
		int[] datas = new int[(array.Length+31)>>5];   //１エントリ当たり32ビット　(Length+31)>>5 == (Length+31)/32
        // Copying into an int[] packs 32 bits into each entry, which is the form ReadXml feeds
        // back into the BitArray constructor.
        array.CopyTo(datas, 0);
		
		XmlSerializer ser = new XmlSerializer(typeof(Int32));
		
		//サイズ出力
		ser.Serialize (writer, array.Length);
		
		//ビット出力
		foreach (int n in datas){
			ser.Serialize(writer,n);
		}
	}
}
