using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс, отвечающий за анимацию щита (бонуса Шиф)
/// </summary>
public class Cmp_BonusShieldVisual : Cmp_BonusVisual
{
	[SerializeField]
	exSprite baseSprite;

	[SerializeField]
	Transform[] particlesT;
	[SerializeField]
	exSprite[] particlesS;

	[SerializeField]
	Transform[] particlesDeadPrefabs;

	[SerializeField]
	Transform[] particlesPivot;
	[SerializeField]
	Transform[] particlesWeight;

	/// <summary>
	/// Объект, спрайт щита
	/// </summary>
	public GameObject BaseSpriteObject { get { return baseSprite.gameObject; } }

	Transform cameraTransform;

	Vector2 screenPositionFixed;

	List<int> indices = new List<int>(3);
	List<exSprite> wingsSprites = new List<exSprite>(2);
	List<int> wingsParentsIndices = new List<int>(2);
	List<ParticleWeight> weights = new List<ParticleWeight>(3);

	/// <summary>
	/// Методо, который говорит, что игрок активировал щит и его надо отображать
	/// </summary>
	public void ShowSprite()
	{
		playObject.PlayTransform.localScale = Vector3.one;
		baseSprite.enabled = true;

		foreach (var item in wingsSprites) {
			item.enabled = true;
		}
	}

	public override void Initialize (bool firstInit = false)
	{
		base.Initialize(firstInit);
		if (firstInit)
		{
			cameraTransform = Camera.mainCamera.transform;
			// The first-init screen position is kept as the home spot used on reset and when there
			// is no player.
			screenPositionFixed = screenPosition;

			for (int i = 0; i < particlesT.Length; i++) {
				BonusWing wing = particlesT[i].GetComponentInChildren<BonusWing>();
				if (wing != null)
				{
					wingsSprites.Add(wing.GetComponent<exSprite>());
					wingsParentsIndices.Add(i);
				}

				// A null entry is added for pieces without a weight so that weights stays
				// index-aligned with particlesT. particlesPivot and particlesWeight must be at
				// least as long as particlesT.
				weights.Add(particlesWeight[i] != null ? new ParticleWeight(particlesPivot[i], particlesWeight[i]) : null);
			}
		}

		playObject.PlayTransform.localScale = Vector3.one;
		screenPosition = screenPositionFixed;
		baseSprite.enabled = true;

		foreach (var item in weights) {
			if (item != null) item.Recovery();
		}

		foreach (var item in particlesS) {
			item.enabled = false;
		}

		foreach (var item in wingsSprites) {
			item.enabled = true;
		}

		indices.Clear();
		// indices lists the pieces still attached. Damage and DestroyThis remove from it.
		for (int i = 0; i < particlesS.Length; i++)
		{
			indices.Add(i);
		}
	}

	private void DropChunk(int index)
	{
		particlesS[index].enabled = false;

		for (int i = 0; i < wingsParentsIndices.Count; i++) {
			if (wingsParentsIndices[i] == index)
			{
				wingsSprites[i].enabled = false;
				break;
			}
		}

		Rigidbody deadPartRigidbody = ((Transform)Instantiate(particlesDeadPrefabs[index], particlesT[index].position, particlesT[index].rotation)).rigidbody;
		
		Vector3 force = particlesT[index].localPosition;
		// For example, with localPosition (1,0,0) the piece gets 5 outward. It then gets player
		// velocity times 1.0 to 1.3 sideways and 5 to 10 upward.
		force = force * 5 + new Vector3(PlayerVelocityInfo.Instance.GetVelocity() * (1.3f - 0.3f*Random.value), 5 + 5 * Random.value, 0);
		deadPartRigidbody.velocity = force;
		// The spin is opposite to the horizontal throw.
		deadPartRigidbody.angularVelocity = new Vector3(0, 0, -force.x);
	}

	/// <summary>
	/// Убрать спрайт и доп .. детали щита
	/// </summary>
	public void DestroyThis()
	{
		baseSprite.enabled = false;

		// Every piece still attached is thrown off at once.
		for (int i = 0; i < indices.Count; i++) {
			DropChunk(indices[i]);
		}

		indices.Clear();
	}

	/// <summary>
	/// Получение урона. Отображает щит без детали и удаляет данную деталь
	/// </summary>
	public void Damage()
	{
		if (indices.Count > 0)
		{
			// While every piece is still on, the first hit always drops the piece at position 1
			// rather than a random one. This needs at least two pieces. Later hits pick randomly
			// among the pieces left.
			int indice = indices.Count == particlesS.Length ? 1 : Random.Range(0, indices.Count);

			int index = indices[indice];
			indices.RemoveAt(indice);

			DropChunk(index);

			// On the first hit the whole-shield sprite is swapped for the individual remaining
			// piece sprites.
			if (baseSprite.enabled)
			{
				baseSprite.enabled = false;
				for (int i = 0; i < indices.Count; i++) {
					particlesS[indices[i]].enabled = true;
				}
			}
			else if (indices.Count == 1)
			{
				int lastIndex = indices[0];
				if (weights[lastIndex] != null)
				{
					weights[lastIndex].Enabled = true;
				}
			}
			// This is a hit "pop" scale that OnUpdate eases back to 1.
			playObject.PlayTransform.localScale = new Vector3(1.5f, 1.5f, 1);
			Hit();
		}
		else
		{
			DestroyThis();
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Weights are frozen while the game is paused.
		if (Time.timeScale > 0f) {
			for (int i = 0; i < weights.Count; i++) {
				if (weights[i] != null)
				{
					weights[i].Update();
				}
			}
		}

		PlayObject player = GameInfo.GetInstance().Player;
		if (player is Player || player is PlayerSheepRider)
		{
			Vector3 playerPos = player.PlayTransform.position + new Vector3(1.5f, 1.5f);
			playerPos = cameraTransform.worldToLocalMatrix.MultiplyPoint(playerPos);
			screenPosition = playerPos;

			// If the gap is more than a full screen height (twice the orthographic size), the
			// shield snaps to the player instead of easing over.
			if (Mathf.Abs(playerPos.y - selfTransform.position.y) > Camera.mainCamera.orthographicSize * 2f)
			{
				CurrScreenPos = playerPos;
			}
		}
		else
		{
			screenPosition = screenPositionFixed;
		}

		playObject.PlayTransform.localScale = Vector3.Lerp(playObject.PlayTransform.localScale, Vector3.one, Time.deltaTime * 5);
	}

	/// <summary>
	/// Класс, отвечающий за физику деталей в бонусе Shield
	/// чтобы они просто не наобум вращались а выглядели симпатично
	/// </summary>
	private class ParticleWeight
	{
		readonly Transform pivot;
		readonly Transform weight;

		readonly float distance;
		readonly float angle;

		readonly Vector3 startPos;

		Vector3 oldPos;
		bool enabled;

		/// <summary>
		/// Конструктор. Обраабытывает опорную точку и грузик
		/// </summary>
		public ParticleWeight(Transform pivot, Transform weight)
		{
			// Moves the weight up one level in the hierarchy so it no longer follows its old
			// parent. The pivot rotation is then derived from the weight's position, not the other
			// way round.
			weight.parent = weight.parent.parent;

			this.pivot = pivot;
			this.weight = weight;

			Vector2 weightPoint = weight.position;
			Vector2 pivotPoint = pivot.position;

			Vector2 vectorToWeight = weightPoint - pivotPoint;
			
			// Длина вектора
			distance = vectorToWeight.magnitude;
			vectorToWeight.Normalize();
			// Угол этого веткора
			angle = Mathf.Atan2(vectorToWeight.y, vectorToWeight.x);

			// Сохранение изначального положения
			startPos = weight.localPosition;
		}

		/// <summary>
		/// Обработка полезностей элемента
		/// </summary>
		private void UpdateWeightPhysics()
		{
			Vector3 currPos = weight.localPosition;
			Vector3 cachedPos = currPos;
			currPos += oldPos - currPos;
			// This acts as constant gravity in local units, applied once per update step.
			currPos.y -= 0.16f;
			oldPos = cachedPos;

			weight.localPosition = currPos;
		}

		/// <summary>
		/// Обработка вращения опорной точки, чтобы грузик не слишком далеко сдвигался
		/// И чтобы он висел по "центру" точки
		/// </summary>
		private void UpdatePivotRotation()
		{
			Vector3 weightPoint3 = weight.position;
			Vector2 weightPoint = weightPoint3;

			Vector2 pivotPoint = pivot.position;
			Vector2 vectorToWeight = weightPoint - pivotPoint;

			vectorToWeight.Normalize();
			// Угол этого веткора
			float angleToWeight = Mathf.Atan2(vectorToWeight.y, vectorToWeight.x);

			// Ограничение по длине
			weightPoint = pivotPoint + vectorToWeight * distance;

			weight.position = new Vector3(weightPoint.x, weightPoint.y, weightPoint3.z);

			// The rotation is relative to the rest angle taken in the constructor, so at rest the
			// pivot stays at identity.
			pivot.rotation = Quaternion2DHelper.RotationWithRadians(angleToWeight - angle);
		}

		/// <summary>
		/// Восстановление начального положения груза, обнуление показателей
		/// </summary>
		public void Recovery()
		{
			enabled = false;
			weight.localPosition = startPos;
			pivot.localRotation = Quaternion.identity;
			// Matching oldPos to the current position starts the weight with zero velocity.
			oldPos = weight.localPosition;
		}

		/// <summary>
		/// Активация элемента
		/// </summary>
		public bool Enabled { get { return enabled; } set { enabled = value; } }

		/// <summary>
		/// Обновление элемента (только если он был активирован)
		/// </summary>
		public void Update()
		{
			if (enabled)
			{
				UpdateWeightPhysics();
				UpdatePivotRotation();
			}
		}

	}
}
