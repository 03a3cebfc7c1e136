/*
 * Component that lets a GameObject reach the UIListItem that SetIndex assigned to it.
 */
using UnityEngine;

// 일단 클래스 이름이 좀 안이쁘다.
// 컴포넌트 형태로 사용되야 하기 때문에 MonoBehaviour 를 상속 받는다.
// 클래스 설계시 "extern monoBehaviour" 라는 단어가 들어가지 않도록 해야 보기 좋지만 다른 마땅한 방법도 없구....
public class cUIScrollListBase : MonoBehaviour
{
	public UIListItem ListItem;
}
