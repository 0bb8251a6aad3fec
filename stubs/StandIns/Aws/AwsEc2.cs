// Stand-in for the AWS EC2 query API: imports images from the stand-in's S3 objects (one disk is
// converted per DescribeImportImageTasks call), cancels imports and runs instances of the images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace LorreTro.Stubs.Aws
{
	public sealed partial class AwsStandIn
	{
		static readonly XNamespace ec2 = "http://ec2.amazonaws.com/doc/2016-11-15/";

		readonly Dictionary<string, Ec2ImportTask> importTasks = new Dictionary<string, Ec2ImportTask>();
		readonly Dictionary<string, Ec2Image> images = new Dictionary<string, Ec2Image>();
		readonly Dictionary<string, Ec2Instance> instances = new Dictionary<string, Ec2Instance>();

		public IReadOnlyDictionary<string, Ec2ImportTask> ImportTasks
		{
			get { return importTasks; }
		}

		public IReadOnlyDictionary<string, Ec2Image> Images
		{
			get { return images; }
		}

		public IReadOnlyDictionary<string, Ec2Instance> Instances
		{
			get { return instances; }
		}

		void HandleEc2(HttpListenerContext context, Dictionary<string, string> form)
		{
			string action;
			form.TryGetValue("Action", out action);
			XElement result;
			switch (action)
			{
				case "ImportImage":
					result = ImportImage(form);
					break;
				case "DescribeImportImageTasks":
					result = DescribeImportImageTasks(form);
					break;
				case "CancelImportTask":
					result = CancelImportTask(form);
					break;
				case "RunInstances":
					result = RunInstances(form);
					break;
				default:
					throw new AwsError(400, "InvalidAction", string.Format("The action {0} is not valid for this web service.", action));
			}
			result.AddFirst(new XElement(ec2 + "requestId", Guid.NewGuid()));
			Reply(context, result);
		}

		/// <summary>
		/// Starts an import of the listed S3 objects, which must exist.
		/// </summary>
		XElement ImportImage(Dictionary<string, string> form)
		{
			var disks = new List<string>();
			for (int i = 1; form.ContainsKey("DiskContainer." + i + ".UserBucket.S3Key"); i++)
			{
				string bucket;
				form.TryGetValue("DiskContainer." + i + ".UserBucket.S3Bucket", out bucket);
				var key = form["DiskContainer." + i + ".UserBucket.S3Key"];
				if (GetObjectPath(bucket ?? "", key) == null)
					throw new AwsError(400, "InvalidParameter", string.Format("The S3 object s3://{0}/{1} does not exist.", bucket, key));
				disks.Add(bucket + "/" + key);
			}
			if (disks.Count == 0)
				throw new AwsError(400, "InvalidParameter", "No disk containers were given.");

			var task = new Ec2ImportTask { Id = NewId("import-ami"), Status = "active", StatusMessage = "pending", Disks = disks };
			importTasks.Add(task.Id, task);
			return new XElement(ec2 + "ImportImageResponse", TaskElements(task));
		}

		/// <summary>
		/// Describes the tasks asked for (all when none is named); each active one first converts
		/// its next disk, or, with all disks converted, registers the image and completes.
		/// </summary>
		XElement DescribeImportImageTasks(Dictionary<string, string> form)
		{
			var ids = new List<string>();
			for (int i = 1; form.ContainsKey("ImportTaskId." + i); i++)
				ids.Add(form["ImportTaskId." + i]);
			if (ids.Count == 0)
				ids.AddRange(importTasks.Keys);

			var items = new List<XElement>();
			foreach (var id in ids)
			{
				Ec2ImportTask task;
				if (!importTasks.TryGetValue(id, out task))
					throw new AwsError(400, "InvalidConversionTaskId.Malformed", string.Format("The import task id '{0}' does not exist.", id));
				if (task.Status == "active")
					Advance(task);
				items.Add(new XElement(ec2 + "item", TaskElements(task)));
			}
			return new XElement(ec2 + "DescribeImportImageTasksResponse", new XElement(ec2 + "importImageTaskSet", items));
		}

		/// <summary>
		/// EC2 advances an import on its own as time passes; here only describe calls move it, one
		/// step each: with two disks, progress reads 33, then 66, and the third call registers the
		/// image.
		/// </summary>
		void Advance(Ec2ImportTask task)
		{
			if (task.Converted < task.Disks.Count)
			{
				var disk = task.Disks[task.Converted].Split(new[] { '/' }, 2);
				var path = GetObjectPath(disk[0], disk[1]);
				if (path == null || new FileInfo(path).Length == 0)
				{
					task.Status = "deleted";
					task.StatusMessage = string.Format("ClientError: Disk validation failed [{0} is empty or missing]", task.Disks[task.Converted]);
					return;
				}
				task.Converted++;
				task.StatusMessage = "converting";
			}
			else
			{
				var image = new Ec2Image { Id = NewId("ami"), ImportTaskId = task.Id, Disks = task.Disks };
				images.Add(image.Id, image);
				task.ImageId = image.Id;
				task.Status = "completed";
				task.StatusMessage = null;
			}
			task.Progress = task.Converted * 100 / (task.Disks.Count + 1);
		}

		XElement CancelImportTask(Dictionary<string, string> form)
		{
			string id;
			form.TryGetValue("ImportTaskId", out id);
			Ec2ImportTask task;
			if (id == null || !importTasks.TryGetValue(id, out task))
				throw new AwsError(400, "InvalidConversionTaskId.Malformed", string.Format("The import task id '{0}' does not exist.", id));
			if (task.Status != "active")
				throw new AwsError(400, "IncorrectState", string.Format("The import task '{0}' is {1}.", id, task.Status));

			// The task goes straight to deleted, though the reply says deleting; EC2 shows
			// deleting for a while first.
			task.Status = "deleted";
			task.StatusMessage = "User initiated task cancelation";
			return new XElement(ec2 + "CancelImportTaskResponse", new XElement(ec2 + "importTaskId", id),
				new XElement(ec2 + "previousState", "active"), new XElement(ec2 + "state", "deleting"));
		}

		/// <summary>
		/// Launches MaxCount instances of an imported image, with the network interfaces asked for.
		/// </summary>
		XElement RunInstances(Dictionary<string, string> form)
		{
			string imageId, instanceType, subnetId, maxCount;
			form.TryGetValue("ImageId", out imageId);
			form.TryGetValue("InstanceType", out instanceType);
			form.TryGetValue("SubnetId", out subnetId);
			form.TryGetValue("MaxCount", out maxCount);
			if (imageId == null || !images.ContainsKey(imageId))
				throw new AwsError(400, "InvalidAMIID.NotFound", string.Format("The image id '[{0}]' does not exist", imageId));

			var interfaces = 0;
			// Each interface's SubnetId overwrites the request's, so the last one wins for every
			// instance, and a top-level SubnetId is accepted alongside interfaces; EC2 refuses
			// that combination.
			while (form.ContainsKey("NetworkInterface." + (interfaces + 1) + ".DeviceIndex"))
			{
				interfaces++;
				string interfaceSubnet;
				if (form.TryGetValue("NetworkInterface." + interfaces + ".SubnetId", out interfaceSubnet))
					subnetId = interfaceSubnet;
			}

			var launched = new List<XElement>();
			// MinCount is ignored and a missing MaxCount launches one, where EC2 requires both
			// parameters.
			for (int i = 0; i < int.Parse(maxCount ?? "1"); i++)
			{
				var instance = new Ec2Instance { Id = NewId("i"), ImageId = imageId, InstanceType = instanceType ?? "m1.small",
					SubnetId = subnetId, NetworkInterfaces = Math.Max(interfaces, 1) };
				instances.Add(instance.Id, instance);
				launched.Add(new XElement(ec2 + "item", new XElement(ec2 + "instanceId", instance.Id), new XElement(ec2 + "imageId", imageId),
					new XElement(ec2 + "instanceState", new XElement(ec2 + "code", 0), new XElement(ec2 + "name", "pending")),
					new XElement(ec2 + "instanceType", instance.InstanceType), new XElement(ec2 + "subnetId", subnetId),
					new XElement(ec2 + "amiLaunchIndex", i)));
			}
			// ownerId carries the access key id here, where EC2 returns the account number.
			return new XElement(ec2 + "RunInstancesResponse", new XElement(ec2 + "reservationId", NewId("r")),
				new XElement(ec2 + "ownerId", accessKeyId), new XElement(ec2 + "groupSet"), new XElement(ec2 + "instancesSet", launched));
		}

		static IEnumerable<XElement> TaskElements(Ec2ImportTask task)
		{
			yield return new XElement(ec2 + "importTaskId", task.Id);
			yield return new XElement(ec2 + "status", task.Status);
			if (task.StatusMessage != null)
				yield return new XElement(ec2 + "statusMessage", task.StatusMessage);
			if (task.Status == "active")
				yield return new XElement(ec2 + "progress", task.Progress);
			if (task.ImageId != null)
				yield return new XElement(ec2 + "imageId", task.ImageId);
		}
	}

	/// <summary>
	/// An image import; Disks are "bucket/key" of the S3 objects, in disk order.
	/// </summary>
	public sealed class Ec2ImportTask
	{
		public string Id { get; internal set; }
		public string Status { get; internal set; }
		public string StatusMessage { get; internal set; }
		public int Progress { get; internal set; }
		public IList<string> Disks { get; internal set; }
		public int Converted { get; internal set; }
		public string ImageId { get; internal set; }
	}

	/// <summary>
	/// An image registered by a completed import, made of the task's disks.
	/// </summary>
	public sealed class Ec2Image
	{
		public string Id { get; internal set; }
		public string ImportTaskId { get; internal set; }
		public IList<string> Disks { get; internal set; }
	}

	public sealed class Ec2Instance
	{
		public string Id { get; internal set; }
		public string ImageId { get; internal set; }
		public string InstanceType { get; internal set; }
		public string SubnetId { get; internal set; }
		public int NetworkInterfaces { get; internal set; }
	}
}
