/*
 * These tests check the two copy helpers of productInfo. DeepClone gives a copy that can be
 * changed without touching the source and without raising the source's PropertyChanged handlers.
 * CopyModel moves same-named property values from one instance onto another.
 */
using System.ComponentModel;
using Xunit;
using ZalroDex.Entity;

namespace ZalroDex.Tests.Entity
{
    public class EntityCopyTests
    {
        [Fact]
        public void DeepCloneGivesAnIndependentCopyWithoutSubscribers()
        {
            productInfo product = new productInfo { Name = "鱼香肉丝", Price1 = 28m };
            int notified = 0;
            product.PropertyChanged += (s, e) => notified++;

            productInfo copy = product.DeepClone();
            copy.Name = "宫保鸡丁";

            Assert.Equal("鱼香肉丝", product.Name);
            Assert.Equal(28m, copy.Price1);
            Assert.Equal(0, notified);
        }

        [Fact]
        public void CopyModelCopiesPropertiesOfTheSameName()
        {
            productInfo source = new productInfo { Name = "米饭", Price1 = 2m };
            productInfo target = new productInfo();

            // The target is also passed as the first argument. The values of the last argument are
            // the ones that end up on it.
            target.CopyModel(target, source);

            Assert.Equal("米饭", target.Name);
            Assert.Equal(2m, target.Price1);
        }
    }
}
