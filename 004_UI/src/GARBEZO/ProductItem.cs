/*
 * Builds a read-only store product description from a dictionary whose keys are lower-case names
 * with underscores. FromDictionary reads each key with TryGetValue, asserts through the log helper
 * that four of them are present, and stores each value's ToString text, so a number such as 600
 * becomes "600".
 */
using System.Collections.Generic;

namespace GARBEZO
{
    public class ProductItem
    {
        /// <summary>
        /// 平台类型
        /// @see AdChannel
        /// </summary>
        public string Channel
        {
            get;
            private set;
        }
        /// <summary>
        /// 商品的ID
        /// </summary>
        public string ProductID
        {
            get;
            private set;
        }
        /// <summary>
        /// 格式化之后的价格
        /// </summary>
        public string FormattedPrice
        {
            get;
            private set;
        }
        /// <summary>
        /// 自定义的额外参数
        /// </summary>
        public string CpProduct
        {
            get;
            private set;
        }
        /// <summary>
        /// 商品标题
        /// </summary>
        public string Name
        {
            get;
            private set;
        }
        /// <summary>
        /// 以分为单位的金额
        /// </summary>
        public string Price
        {
            get;
            private set;
        }
        /// <summary>
        /// 货币类型，一般为RMB
        /// </summary>
        public string Currency
        {
            get;
            private set;
        }
        /// <summary>
        /// 购买数量
        /// </summary>
        public string Quantity
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Only formatted_price has a null fallback, an empty string. A missing name, quantity or
        /// cp_product, or a missing required key when the assertion does not stop execution, leaves
        /// a null whose ToString call throws a NullReferenceException.
        /// </summary>
        public static ProductItem FromDictionary(Dictionary<string, object> data)
        {
            //channel字段是咱们自己SDK抹平之后返回的，又因为咱们的参数都是小写和下划线分隔，所有获取字段时直接小写，这样前后端统一一点
            data.TryGetValue("channel", out var channel);
            data.TryGetValue("product_id", out var product_id);
            data.TryGetValue("cp_product", out var cp_product);
            data.TryGetValue("name", out var name);
            data.TryGetValue("price", out var price);
            data.TryGetValue("formatted_price", out var formatted_price);
            data.TryGetValue("currency", out var currency);
            data.TryGetValue("quantity", out var quantity);
            data.TryGetValue("category", out var category);

            D.I?.Assert(channel != null, "ProductItem channel is null");
            D.I?.Assert(product_id != null, "ProductItem productID is null");
            D.I?.Assert(price != null, "ProductItem price is null");
            D.I?.Assert(currency != null, "ProductItem currency is null");
            
            var result = new ProductItem
            {
                Channel = channel.ToString(),
                ProductID = product_id.ToString(),
                Name = name.ToString(),
                Price = price.ToString(),
                Currency = currency.ToString(),
                Quantity = quantity.ToString()
            };
            
            result.FormattedPrice = formatted_price != null ? formatted_price.ToString() : "";
            result.CpProduct = cp_product.ToString();

            return result;
        }
    }
}
