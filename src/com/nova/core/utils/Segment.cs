using UnityEngine;
using System.Collections.Generic;

namespace com.nova.core.utils
{
	public class Segment
	{
		
		//	разбивает число на массив граней
		//	full - число которое нужно разбить
		//	countSegments - количество граней которые нужно получить
		//	hasSegments - если задан этот массив, то размер каждой грани который 
		//		заранее известен будет во втором массиве
		//	граница самой первой вычисляемой грани + разница(дельта) 
		public static List<int> Split (int full, int countSegments, List<int> hasSegments = null)
		{
			int countHasSegments = 0;
			int countExist = 0;
			//	как много граней мы уже знаем
			if (hasSegments != null) {
				for (int i = 0; i < hasSegments.Count; i++) {
					countHasSegments += hasSegments [i];
				}
				countExist = hasSegments.Count;
			}
			
			//	количество тех граней которые нам нужно вычислить
			int countSegmentsCalc = countSegments - countExist;
			//	размер одной грани
			int size = (full - countHasSegments) / countSegmentsCalc;
			//	размер всех граней + то что мы уже знаем
			int segmentAll = size * countSegmentsCalc + countHasSegments;
			//	разница
			int delta = full - segmentAll;
			//	массив граней
			List<int> arr = new List<int> ();
			for (int i = 0; i < countSegmentsCalc; i++) {
				if (i == 0) {
					// The first computed segment absorbs the remainder lost to integer division.
					arr.Add (size + delta);
				} else {
					arr.Add (size);
				}
			}
			
			if (hasSegments != null) {
				for (int i = 0; i < hasSegments.Count; i++) {
					arr.Add (hasSegments [i]);
				}
			}
			
			//	теперь из массива граней, создаем массив позиций указующих на начало и конец
			List<int> arrGolden = new List<int> ();
			// Each entry is what is left of full after the segments so far. Values descend, and
			// the last is 0 when the sizes add up to full.
			int count = full;
			for (int i = 0; i < arr.Count; i++) {
				count -= arr [i];
				arrGolden.Add (count);
			}
			return arrGolden;
		}
		
		//	разбивает отрезок на два
		//	minTar, maxTar - отрезок который нужно разбить
		//	maxM, minM - отрезок/череда значений
		//	curM - значение по которому мы вычисляем
		//	вычисляем на каком расстоянии от границ отрезка будет расположен curM
		public static int Percent (int minTar, int maxTar, int maxM, int minM, int curM)
		{
			//	длина отрезка который нужно разбить
			int allTarget = maxTar - minTar;
			//	длина череды значений
			int allM = maxM - minM;
			//	расстояние curM от minM
			int minusTarget = curM - minM;
			//	подчет ответа
			int offset = allTarget * minusTarget / allM;
			//	на каком расстоянии будет наше curM от minTar
	   		int end = minTar + offset;
			//	теперь вычисляем на каком расстоянии будет наше curM и от maxTar
			return maxTar - end + minTar;
		}
	}
}
