using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.Aws
{
	/// <summary>
	/// The AWS target: uploads disk files to S3, imports them as an EC2 image and starts instances
	/// of it. AWS is never a source, so the members that read or change guests are not supported.
	/// </summary>
	public sealed class AmazonProvider : IPlatformProvider
	{
		AmazonS3Client s3;
		AmazonEC2Client ec2;

		public AmazonProvider()
		{
			PollInterval = TimeSpan.FromSeconds(10);
		}

		/// <summary>
		/// How long Import waits between two looks at its import task.
		/// </summary>
		internal TimeSpan PollInterval { get; set; }

		/// <summary>
		/// address is the region name ("eu-west-1"); userName and password are the access key id and
		/// secret key. The SDK's standard settings may point the clients elsewhere, e.g. the
		/// environment variable AWS_ENDPOINT_URL (S3 is addressed path style when its host is an IP
		/// address). Throws when the endpoint refuses the keys.
		/// </summary>
		public void Authenticate(string address, string userName, string password)
		{
			var credentials = new BasicAWSCredentials(userName, password);
			var region = RegionEndpoint.GetBySystemName(address);
			s3 = new AmazonS3Client(credentials, region);
			ec2 = new AmazonEC2Client(credentials, region);

			// A signed call that needs nothing but valid keys.
			s3.ListBuckets(new ListBucketsRequest());
			Tracer.TraceInformation("Connected to AWS at {0}", address);
		}

		/// <summary>
		/// Uploads the file as bucket/key (in parts when large), making up to attempts tries;
		/// false when every try failed or isCancelled turned true.
		/// </summary>
		public bool Upload(string bucket, string key, string filePath, Action<int> progress, Func<bool> isCancelled, int attempts)
		{
			using (var transfer = new TransferUtility(s3))
			{
				for (int attempt = 1; attempt <= attempts && !isCancelled(); attempt++)
				{
					var request = new TransferUtilityUploadRequest { BucketName = bucket, Key = key, FilePath = filePath };
					request.UploadProgressEvent += (sender, e) => progress(e.PercentDone);
					using (var cancellation = new CancellationTokenSource())
					{
						try
						{
							Wait(transfer.UploadAsync(request, cancellation.Token), cancellation, isCancelled);
							Tracer.TraceInformation("Uploaded {0} to s3://{1}/{2}", filePath, bucket, key);
							return true;
						}
						catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
						{
							Tracer.TraceWarning("Upload of {0} cancelled", filePath);
						}
						catch (Exception ex)
						{
							if (ExceptionPolicy.HandleException(ex))
								throw;
							Tracer.TraceWarning("Upload of {0}, try {1} of {2}, failed", filePath, attempt, attempts);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Imports the objects bucket/keys, in order, as the disks of one image and waits for the
		/// import task to end; returns the image id, or an empty string when isCancelled turned true
		/// (the task is then cancelled). Throws when the task ends without an image.
		/// </summary>
		public string Import(string format, string bucket, List<string> keys, Action<int> progress, Func<bool> isCancelled)
		{
			var request = new ImportImageRequest
			{
				DiskContainers = keys.Select(key => new ImageDiskContainer { Format = format, UserBucket = new UserBucket { S3Bucket = bucket, S3Key = key } }).ToList()
			};
			var taskId = ec2.ImportImage(request).ImportTaskId;
			Tracer.TraceInformation("Import task {0} started", taskId);

			while (true)
			{
				if (isCancelled())
				{
					ec2.CancelImportTask(new CancelImportTaskRequest { ImportTaskId = taskId });
					Tracer.TraceWarning("Import task {0} cancelled", taskId);
					return string.Empty;
				}

				var task = ec2.DescribeImportImageTasks(new DescribeImportImageTasksRequest { ImportTaskIds = new List<string> { taskId } }).ImportImageTasks[0];
				if (task.Status == "completed")
				{
					Tracer.TraceInformation("Import task {0} made image {1}", taskId, task.ImageId);
					return task.ImageId;
				}
				if (task.Status != "active")
					ExceptionPolicy.RaiseException(new InvalidOperationException(
						string.Format("Import task {0} is {1}: {2}", taskId, task.Status, task.StatusMessage)));

				int percent;
				if (int.TryParse(task.Progress, out percent))
					progress(percent);
				Thread.Sleep(PollInterval);
			}
		}

		/// <summary>
		/// Launches one instance of the image; with network adapters, one interface each in the
		/// subnet, else the instance's own interface in it. Returns the instance id.
		/// </summary>
		public string RunInstance(string imageId, string instanceType, string subnetId, int networkAdapterCount)
		{
			var request = new RunInstancesRequest { ImageId = imageId, MinCount = 1, MaxCount = 1 };
			if (!string.IsNullOrEmpty(instanceType))
				request.InstanceType = instanceType;
			if (string.IsNullOrEmpty(subnetId))
				subnetId = null;
			if (networkAdapterCount == 0)
				request.SubnetId = subnetId;
			else
				request.NetworkInterfaces = Enumerable.Range(0, networkAdapterCount)
					.Select(index => new InstanceNetworkInterfaceSpecification { DeviceIndex = index, SubnetId = subnetId }).ToList();

			var instanceId = ec2.RunInstances(request).Reservation.Instances[0].InstanceId;
			Tracer.TraceInformation("Instance {0} started from image {1}", instanceId, imageId);
			return instanceId;
		}

		/// <summary>
		/// Nothing to impersonate on AWS.
		/// </summary>
		public ImpersonationContext Impersonate()
		{
			return null;
		}

		public void RevertImpersonation(ImpersonationContext context)
		{
		}

		public ManagementScope GetManagementScope() { return NotSupported<ManagementScope>(); }
		public ReadOnlyCollection<ManagedEntity> EnumManagementContainers() { return NotSupported<ReadOnlyCollection<ManagedEntity>>(); }
		public string FindGuest(string path, string name) { return NotSupported<string>(); }
		public GuestConfiguration GetGuestConfiguration(string id) { return NotSupported<GuestConfiguration>(); }
		public ManagedEntity GetHostConfiguration() { return NotSupported<ManagedEntity>(); }
		public object GetPropertyValue(PlatformProperties property, params object[] parameters) { return NotSupported<object>(); }
		public bool SetGuestState(string id, GuestState state) { return NotSupported<bool>(); }
		public PlatformDefaults GetDefaultSettings() { return NotSupported<PlatformDefaults>(); }
		public bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker) { return NotSupported<bool>(); }
		public bool CleanupGuestConfiguration(GuestConfiguration config) { return NotSupported<bool>(); }
		public bool FixupGuestConfiguration(GuestConfiguration config) { return NotSupported<bool>(); }
		public bool DeployGuest(GuestConfiguration config) { return NotSupported<bool>(); }

		public void Dispose()
		{
			if (s3 != null)
				s3.Dispose();
			if (ec2 != null)
				ec2.Dispose();
		}

		/// <summary>
		/// Waits for the task, cancelling it once isCancelled turns true; rethrows its failure.
		/// </summary>
		static void Wait(Task task, CancellationTokenSource cancellation, Func<bool> isCancelled)
		{
			while (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(500))
			{
				if (isCancelled())
					cancellation.Cancel();
			}
			task.GetAwaiter().GetResult();
		}

		static T NotSupported<T>()
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("AWS is supported as a conversion target only."));
			return default(T);
		}
	}
}
