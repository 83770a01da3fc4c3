/*
 * Once a second, checks whether an object's decay deadline has passed and, if so, removes its
 * decay component and asks the object database to destroy it by id.
 */
using System;
using MessageCore;
using CoreUtil;
using ShardsMessages;

namespace Gameplay
{
	class DecayComponent : ThreadedObjectComponent
	{
		public override TimeSpan UpdateFrequency
		{
			get
			{
				// A passed deadline can go unnoticed for up to about a second.
				return TimeSpan.FromSeconds(1);
			}
		}

		public DecayComponent(ThreadSafeObjectHandle _objectHandle, ThreadSafeComponentModelHandle _componentModelHandle, ObjectInstance _parentRef) : base(_objectHandle, _componentModelHandle, _parentRef)
		{

		}

		public override void Update()
		{
			// Get the component model.
			var handle = objectHandle.GetComponentModelHandleByCategory(ObjectComponentModel.Category.Decay);
			// Objects without a decay model are left alone.
			if (handle == null)
			{
				return;
			}

			var componentModel = (handle.AquireReadLock() as DecayComponentModel);
			// Compared against DateTime.UtcNow.Ticks, so this holds a UTC tick count.
			var deathTime = componentModel.decayTime;

			// Check current time with death time
			if(DateTime.UtcNow.Ticks > deathTime)
			{
				// Remove the decay component.
				objectHandle.RemoveComponent(ObjectComponentModel.Category.Decay);

				// Destroy the object
				var request = new DestroyObjectRequest();
				request.ObjectId = objectHandle.ObjectId;

				// Destroy
				ObjectDatabase.Instance.EnqueueMessage(request, false);
			}
		}
	}
}
